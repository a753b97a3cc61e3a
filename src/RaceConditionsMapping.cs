using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Which weather conditions (sun, rain, snow, night, ...) each environment animation shows; read
/// once from its asset and kept until CleanUp.
/// </summary>
public class RaceConditionsMapping : ScriptableObject
{
    private const string c_asset = "RaceConditionsMapping";

    [Serializable]
    public class Mapping
    {
        public string EnvironmentAnimation;
        public List<string> Conditions = new List<string>();
    }

    public List<Mapping> Mappings = new List<Mapping>();

    private static RaceConditionsMapping s_instance;

    /// <summary>
    /// The conditions of the environment animation; empty for an unknown or null one, which also
    /// serves to read the asset ahead of use.
    /// </summary>
    public static List<string> GetWeather(string p_environmentAnimation)
    {
        if (s_instance == null)
        {
            s_instance = Resources.Load<RaceConditionsMapping>(c_asset);
            if (s_instance == null)
            {
                Debug.LogError("[RaceConditionsMapping] Missing asset '" + c_asset + "'.");
                return new List<string>();
            }
        }

        Mapping mapping = s_instance.Mappings.Find(m => m.EnvironmentAnimation == p_environmentAnimation);
        return mapping != null ? new List<string>(mapping.Conditions) : new List<string>();
    }

    /// <summary>
    /// Drops the cached asset.
    /// </summary>
    public static void CleanUp()
    {
        s_instance = null;
    }
}
