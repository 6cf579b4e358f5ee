/*
 * RedNode subclass with only an empty constructor and empty Unity callbacks.
 */
using UnityEngine;
using DG.Tweening;

public class TitleRedNode : RedNode
{
    public TitleRedNode()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
