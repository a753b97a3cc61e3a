// Stand-in for the VoxelBusters native plug-in's BillingProduct: a product of the store, as listed in the plug-in's settings.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [Serializable]
    public class BillingProduct
    {
        [SerializeField]
        private string m_name = string.Empty;
        [SerializeField]
        private string m_productIdentifier = string.Empty;
        [SerializeField]
        private float m_price;

        public string Name
        {
            get { return m_name; }
        }

        public string ProductIdentifier
        {
            get { return m_productIdentifier; }
        }

        public float Price
        {
            get { return m_price; }
        }
    }
}
