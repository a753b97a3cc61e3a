// Stand-in for the VoxelBusters native plug-in's eBillingTransactionState: how a store transaction ended.
namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED,
        REFUNDED
    }
}
