/*
 * Component deriving from ComponentsControlBase whose lifecycle, component setup and Find2Create
 * methods all have empty bodies.
 */
using UnityEngine;
using CoreSystem;

public class setupStatus : ComponentsControlBase
{
    void Start()
    {
    }

    void Update()
    {
    }

    public override void ResetControlComponents()
    {
    }

    public override void SetControlComponents()
    {
    }

    public void Find2Create(string nm)
    {
    }

    public void Find2Create(string nm, float x, float y)
    {
    }
}
