/*
 * Field attribute that stores the member names of a given enum type when it is built;
 * Enum.GetNames throws ArgumentException if the type is not an enum.
 */
using UnityEngine;
using System;

[AttributeUsage( AttributeTargets.Field )]
public class EnumLabelAttribute : PropertyAttribute
{
    public EnumLabelAttribute( Type enumType )
    {
        this.EnumNames = Enum.GetNames( enumType );
    }

    public string[] EnumNames { get; private set; }
}
