// Stand-in for UnityEngine.Purchasing (Unity IAP): src only imports the namespace, so it holds no members.
namespace UnityEngine.Purchasing {
    /// <summary>Keeps the namespace in the assembly; the game names nothing from it.</summary>
    public enum ProductType { }
}
