/*
 * Loads a level's minimap textures and a bounds descriptor from the object tagged MinimapSources,
 * then keeps one HUDIcon per subscribed pointer over the map. Each LateUpdate converts every
 * pointer's world position through the descriptor bounds into the Element2D rectangle. It then
 * sets that icon's rect and angle, which marks the icon dirty for the next layer refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a pointer with the HUDIcon created for it; icon and transform refer to objects, so the
/// copies made by foreach still update the same icon.
/// </summary>
internal struct MinimapItem
{
    public MinimapPointer pointer;
    public Transform transform;
    public HUDIcon icon;
    
    public MinimapItem(MinimapPointer p, Transform root, int layer, float depth)
    {
        pointer = p;
        GameObject go = new GameObject("MinimapPointer", typeof(HUDIcon));
        icon = go.GetComponent<HUDIcon>();
        icon.useElement2D = false;
        icon.texture = p.icon;
        icon.depth = depth;
        transform = go.transform;
        go.transform.parent = root;
        go.layer = layer;
        go.transform.position = Vector3.zero;
    }
}

/// <summary>
/// Handles a minimap display.
/// </summary>
public class MinimapDisplay : MonoBehaviour
{
    private Texture2D minimapTexture;
    private Texture2D minimapTextureShadow;
    private TextAsset minimapDescriptor;
    
    /// <summary>
    /// The conainer Element2D that this minimap is attached to.
    /// </summary>
    public string element2DName;
    
    /// <summary>
    /// The top layer of the minimap icon.
    /// </summary>
    public HUDIcon minimapIcon;
    
    /// <summary>
    /// The shadow layer of the minimap icon.
    /// </summary>
    public HUDIcon minimapShadowIcon;
    
    /// <summary>
    /// The alpha value of the minimap sources.
    /// </summary>
    public float alpha;
    
    private void Awake()
    {
        gameObject.tag = "MinimapDisplay";
        
        // Requires an object with that tag that carries a MinimapForLevel component; otherwise
        // this throws.
        GameObject mapSource = GameObject.FindWithTag("MinimapSources");
        MinimapForLevel mfl = mapSource.GetComponent<MinimapForLevel>();
        minimapTexture = mfl.map;
        minimapTextureShadow = mfl.mapShadow;
        minimapDescriptor = mfl.descriptor;
        bbx = ParseDescriptor(minimapDescriptor.text);
        
        minimapIcon.texture = minimapTexture; 
        minimapShadowIcon.texture = minimapTextureShadow;
    }
    
    private Bounds ParseDescriptor(string text)
    {
        // Expects six numbers separated by single spaces, centre first and then size; extra words
        // are ignored, while fewer words or doubled spaces make parsing throw.
        string[] words = text.Split(new char[] {' '});
        Vector3 center = Vector3.zero;
        Vector3 size = Vector3.zero;
        center.x = float.Parse(words[0]);
        center.y = float.Parse(words[1]);
        center.z = float.Parse(words[2]);
        size.x = float.Parse(words[3]);
        size.y = float.Parse(words[4]);
        size.z = float.Parse(words[5]);
        return new Bounds(center, size);
    }
    
    private List<MinimapItem> pointers = new List<MinimapItem>();
    private Bounds bbx;
    
    /// <summary>
    /// Subscribes a pointer to the minimap.
    /// </summary>
    public void Subscribe(MinimapPointer p)
    {
        float depth = GetDepthForPointer(pointers.Count);
        pointers.Add(new MinimapItem(p, transform, minimapIcon.gameObject.layer, depth));
    }
    
    /// <summary>
    /// Unsubscribes a pointer from the minimap.
    /// </summary>
    public void Unsubscribe(MinimapPointer p)
    {
        // Removing an item steps i back so the shifted item is not skipped; every survivor is
        // renumbered so depths stay contiguous.
        for(int i = 0; i < pointers.Count; i++) {
            if(pointers[i].pointer == p) {
                Destroy(pointers[i].icon.gameObject);
                pointers.RemoveAt(i);
                i--;
            } else {
                pointers[i].icon.depth = GetDepthForPointer(i);
            }
        }
    }
    
    private float GetDepthForPointer (int pointerIndex)
    {
        // Each pointer sits 0.1 above the map per position. With the map at depth 0.2, index 0
        // gets 0.3 and index 1 gets 0.4; HUDIcon clamps depth to 1, so pointers from index 7 on
        // all share depth 1.
        return minimapIcon.depth + 0.1f * (pointerIndex + 1);   
    }
    
    private void LateUpdate()
    {
        foreach(MinimapItem i in pointers) {
            Vector3 fromBounds = i.pointer.position;
            fromBounds = Utils.TransformToBoundsSpace(fromBounds, bbx);
            // The z coordinate is flipped with 1 - z because icon rects measure y downward from
            // the top of the screen.
            Vector2 screenPoint = Utils.TransformFromBoundsSpace(new Vector2(fromBounds.x, 1 - fromBounds.z), Master2D.Rectangle(element2DName));
            // The rect is centred on the mapped point and sized to the pointer texture in pixels.
            i.icon.rect = new Rect(screenPoint.x - i.pointer.icon.width * 0.5f,screenPoint.y - i.pointer.icon.height * 0.5f,
                i.pointer.icon.width,i.pointer.icon.height);
            i.icon.angle = Utils.FullAngle(-Vector2.up, new Vector2(i.pointer.transform.forward.x, -i.pointer.transform.forward.z));
        }
    }
}
