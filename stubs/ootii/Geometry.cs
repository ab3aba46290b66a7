// Stand-in for com.ootii.Geometry (ootii geometry helpers): src only imports the namespace, so it holds no members.
namespace com.ootii.Geometry {
    /// <summary>Keeps the namespace in the assembly; the game uses nothing from it.</summary>
    internal static class GeometryNamespace { }
}
