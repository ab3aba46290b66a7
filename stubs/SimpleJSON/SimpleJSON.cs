// Stand-in for SimpleJSON (JSON library): src only imports the namespace and uses none of its types.
namespace SimpleJSON {
    /// <summary>Makes the namespace exist for src's using directive.</summary>
    internal static class NamespaceMarker { }
}
