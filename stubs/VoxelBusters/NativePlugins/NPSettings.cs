// Stand-in for the VoxelBusters native plug-in's NPSettings: the plug-in's settings, read from the game's Resources/NPSettings.json.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public static class NPSettings
    {
        [Serializable]
        public class BillingSettings
        {
            [SerializeField]
            private BillingProduct[] m_products = new BillingProduct[0];

            public BillingProduct[] Products
            {
                get { return m_products; }
            }
        }

        [Serializable]
        private class Settings
        {
            public BillingSettings m_billingSettings = new BillingSettings();
        }

        /// <summary>The store's products of the settings; none when the settings are absent.</summary>
        public static BillingSettings Billing
        {
            get
            {
                TextAsset asset = Resources.Load<TextAsset>("NPSettings");
                return asset == null ? new BillingSettings() : JsonUtility.FromJson<Settings>(asset.text).m_billingSettings;
            }
        }
    }
}
