/*
 * Unity property attribute that stores a Type in a public readonly field.
 */
using System;
using UnityEngine;

public class InterfaceAttribute : PropertyAttribute
{
    public readonly Type Type;

    public InterfaceAttribute(Type type)
    {
        Type = type;
    }
}
