// Stand-in for StrangeIoC's injection attributes, written from the program's calls. Most callers use
// [Inject] with no using line, so these live in the global namespace (one type each, no ambiguity).
using System;

/// <summary>Marks a property or field to be filled by the injection binder; a name picks a named binding.</summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class Inject : Attribute
{
	public Inject() { }
	public Inject(object n) { name = n; }
	public object name { get; set; }
}

/// <summary>Runs after all injections into the object are done.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PostConstruct : Attribute
{
}

/// <summary>Picks the constructor the injector calls.</summary>
[AttributeUsage(AttributeTargets.Constructor)]
public class Construct : Attribute
{
}

/// <summary>Names the binding for a constructor parameter.</summary>
[AttributeUsage(AttributeTargets.Parameter)]
public class Name : Attribute
{
	public Name(object n) { name = n; }
	public object name { get; set; }
}
