/*
 * Marks a field or property, with an optional override value that defaults to null.
 */
using System;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class CopyThisAttribute : Attribute
{
    public object overrideValue;
    public CopyThisAttribute(object overrideValue=null)
    {
        this.overrideValue = overrideValue;
    }
}
