/*
 * Keeps one static registry of icons that every layer component shares, and uses each layer
 * camera's cull and render callbacks so that camera draws only icons whose layerID matches its
 * own. Before culling, icons with other IDs have their Unity layer saved and are moved to layer 0;
 * after rendering, the saved layer is put back.
 */
using System.Collections.Generic;
using UnityEngine;
public class HUDIconLayer : MonoBehaviour
{
    public int layerID = 0;
    static private List<HUDIcon> icons = new List<HUDIcon>();
    static private Dictionary<HUDIcon, int> iconLayers = new Dictionary<HUDIcon, int>();
    static public void Register(HUDIcon icon)
    {
        icons.Add(icon);
        // Add throws if an icon registers twice; the stored layer is the one OnPostRender
        // restores.
        iconLayers.Add(icon, icon.gameObject.layer);
    }
    static public void Unregister(HUDIcon icon)
    {
        icons.Remove(icon);
        iconLayers.Remove(icon);
    }

    Vector3 pos;
    Quaternion rot;
    Matrix4x4 pro;

    [HideInInspector]
    public Camera HUDCamera;
    [HideInInspector]
    public Transform HUDTransform;
    private int width, height;
    private void Awake()
    {
        HUDCamera = camera;
        HUDTransform = transform;
    }
    private void Start()
    {
        Master2D.SubscribeToResolutionUpdates(this);
    }
    private void Recalculate(HUDIcon icon)
    {
        if(icon.layerID != layerID)
            return;
        // Only the first matching layer is bound, so an icon's camera is fixed after that.
        if(icon.layer == null)
            icon.layer = this;
        icon.UpdatePosition();
    }

    private void OnResolutionChanged()
    {
        foreach(HUDIcon icon in icons) {
            Recalculate(icon);
        }
    }

    private void OnPreCull()
    {
        Vector3 pos = HUDTransform.position; 
        Quaternion rot = HUDTransform.rotation;
        Matrix4x4 pro = camera.projectionMatrix;
        foreach(HUDIcon icon in icons) {
            if(icon.layerID != layerID) {
                iconLayers[icon] = icon.gameObject.layer;
                icon.gameObject.layer = 0;
            }
            // The fields hold the last cull's pose, projection and screen size; any change marks
            // every icon dirty. The first cull always does, because width starts at zero.
            if(this.pos != pos || this.rot != rot || this.pro != pro || this.width != Screen.width
               || this.height != Screen.height) {
                icon.dirty = true;
            }
            Recalculate(icon);
        }
        width = Screen.width;
        height = Screen.height;
        this.pro = pro;
        this.pos = pos;
        this.rot = rot;
    }
    

    
    private void OnPostRender()
    {
        foreach(HUDIcon icon in icons) {
            if(icon.layerID != layerID)
                icon.gameObject.layer = iconLayers[icon];
        }
    }
}
