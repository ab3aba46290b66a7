// Stand-in for UnityEngine.Purchasing (Unity IAP): the namespace that src imports. Not Unity IAP.
namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable, Subscription }
}
