namespace Locations_api.Shared;

/// <summary>
/// Marks a service class; Program registers every class that carries it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ServiceAttribute : Attribute
{
}
