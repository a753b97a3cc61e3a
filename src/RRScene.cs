/*
 * Keeps a static reference to the scene root and creates its UI navigation context manager under
 * its own transform on Awake.
 */
using UnityEngine;
using Branevia.HorizonChase.UINavigation.Context;

public class RRScene : MonoBehaviour
{
    public static RRScene Instance { get; private set; }

    public UINavContextManager UIContextManager { get; private set; }

    //---------------------------------------------------------------------------------------------

    private void Awake()
    {
        // A later instance simply replaces Instance, and OnDestroy clears it regardless of which
        // instance is registered.
        RRScene.Instance = this;
        this.Initialize();
    }

    private void OnDestroy()
    {
        RRScene.Instance = null;
    }

    //---------------------------------------------------------------------------------------------

    private void Initialize()
    {
        this.UIContextManager = ComponentFactory<UINavContextManager>.Get(this.transform);
    }
}
