using System;

// marks a field that links to something to be found; the text tells what
[AttributeUsage(AttributeTargets.Field)]
public class FindLink : Attribute
{
	public FindLink()
	{
	}

	public FindLink(string _strDescription)
	{
	}
}
