/*
 * Keeps a public break flag that breakss sets and race clears; Start, Update and Main do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class carControl : MonoBehaviour
{
    public bool is_break;
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void breakss() => this.is_break = true;
    public virtual void race() => this.is_break = false;
    public virtual void Main() { }
}
