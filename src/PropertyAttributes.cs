/*
 * Two Unity property attributes, each holding a fixed array of string values; the mask attribute
 * also stores a separator character.
 */
using UnityEngine;

public class StringMaskAttribute : PropertyAttribute
{
    public char Separator;
    public string[] Values;

    public StringMaskAttribute(char seperator, string[] values)
    {
        // Both arguments are stored as given, with no check or copy.
        this.Separator = seperator;
        this.Values = values;
    }
}

public class StringSelectorAttribute : PropertyAttribute
{
    //list of values
    public string[] Values;

    public StringSelectorAttribute( string[] values)
    {
        Values = values;
    }
}
