namespace Locations_api.Shared;

/// <summary>
/// Marks a repository class; Program registers every class that carries it.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RepositoryAttribute : Attribute
{
}
