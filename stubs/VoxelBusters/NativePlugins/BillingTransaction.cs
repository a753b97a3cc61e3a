// Stand-in for the VoxelBusters native plug-in's BillingTransaction: the store's answer about one product.
namespace VoxelBusters.NativePlugins
{
    public class BillingTransaction
    {
        internal BillingTransaction(string p_productIdentifier, eBillingTransactionState p_state, string p_error)
        {
            ProductIdentifier = p_productIdentifier;
            TransactionState = p_state;
            Error = p_error;
            // The receipt is made up here from the product identifier, where the plug-in passes on
            // the store's receipt; a failed transaction gets none.
            TransactionReceipt = p_state == eBillingTransactionState.FAILED ? null : "local-receipt-" + p_productIdentifier;
        }

        public string ProductIdentifier { get; }

        public eBillingTransactionState TransactionState { get; }

        public string TransactionReceipt { get; }

        public string Error { get; }

        public override string ToString()
        {
            return ProductIdentifier + " " + TransactionState + (Error == null ? string.Empty : " (" + Error + ")");
        }
    }
}
