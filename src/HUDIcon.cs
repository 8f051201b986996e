using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class providing easy functionality to display HUD icons.
/// 
/// This component will operate only on objects with the tag "HUDIcon".
/// Therefore, upon creation the tag will be changed automatically. 
/// 
/// One important setting is the <see cref="sorting" /> setting. When sorting is
/// <see cref="Sorting.background" /> icons will behave as if they belonged to
/// the background.
/// 
/// Another import setting is the <see cref="layerID" /> setting. All HUDIcons with the same
/// <see cref="layerID" /> will belong to the same layer. Because of the way
/// it is implemented a HUDIcon is refreshed only, when its near clip plane
/// is being rendered.
/// </summary>
public class HUDIcon : MonoBehaviour
{
    /// <summary>
    /// The mirroring method for icons.
    /// </summary>
    public enum Mirror
    {
        none, mirrorX, mirrorY, mirrorXY
    }
    
    /// <summary>
    /// The alignment method for icons representing numbers.
    /// </summary>
    public enum Align
    {
        left, right
    }
    
    /// <summary>
    /// The blending type for HUD icons.
    /// </summary>
    public enum BlendType
    {
        normal, add, multiply
    }
    
    /// <summary>
    /// The content stretching type for HUD icons.
    /// </summary>
    public enum ContentStretch
    {
        stretch, fitWidthLeftAligned, fitWidthCenterAligned, fitWidthRightAligned
    }
    
    /// <summary>
    /// The sorting type for HUD icons.
    /// </summary>
    public enum Sorting
    {
        overlay, background
    }
    
    /// <summary>
    /// An override material for the sprite render. Leave empty for automatic material setup.
    /// </summary>
    public Material overrideMaterial;
    
    /// <summary>
    /// The start frame to take the atlas UV offset from into consideraiton.
    /// </summary>
    public int startFrame = 0;
    
    /// <summary>
    /// The ID of the layer this particular HUD icon is a part of.
    /// </summary>
    public int layerID = 0;
    
    /// <summary>
    /// A <see cref="Mirror" /> method for this icon.
    /// </summary>
    public Mirror mirror = Mirror.none;
    
    /// <summary>
    /// A <see cref="ContentStretch" /> method for this icon.
    /// </summary>
    public ContentStretch stretching = ContentStretch.stretch;
    
    /// <summary>
    /// Whether to sort this icon as a <see cref="Sorting.background" /> or
    /// <see cref="Sorting.overlay" /> icon.
    /// </summary>
    public Sorting sorting = Sorting.overlay;
    
    /// <summary>
    /// The <see cref="BlendType" /> for this icon.
    /// </summary>
    public BlendType blending = BlendType.normal;
    
    /// <summary>
    /// Whether this icon is using element2D or not.
    /// </summary>
    public bool useElement2D = true;
    
    /// <summary>
    /// The element2D name to use.
    /// </summary>
    public string element2DName = string.Empty;
    
    /// <summary>
    /// Number of horizontal frames in this icon's texture atlas.
    /// </summary>
    public int horizontalCount = 1;
    
    /// <summary>
    /// Number of vertical frames in this icon's texture atlas.
    /// </summary>
    public int verticalCount = 1;
    
    /// <summary>
    /// The starting alpha level of this icon.
    /// </summary>
    public float startAlpha = 1f;
    
    /// <summary>
    /// Rectangle cutoff settings.
    /// </summary>
    public RectangleCutoff cutoffSettings = new RectangleCutoff(0f, 1f, 1f, 0f);
    
    /// <summary>
    /// The texture offset animation speed, in texture coordinates per second.
    /// </summary>
    /// <example>Setting this to (0, 0.1) will scroll the texture up in a
    /// loop at a speed of 10% per second.</example>
    public Vector2 animationOffset = new Vector2(0f, 0f);
    
    /// <summary>
    /// How many times to repeat the texture across the icon.
    /// </summary>
    public Vector2 repeatOffset = new Vector2(1f, 1f);
    
    /// <summary>
    /// Accumulated scroll offset, advanced by animationOffset each LateUpdate and never wrapped, so
    /// it keeps growing; repeat-wrapping of the texture makes the scroll loop.
    /// </summary>
    private Vector2 uvOffset = Vector2.zero;

    /// <summary>
    /// Gets or sets the rectangle of this icon.
    /// </summary>
    public Rect rect {
        get {
            return _rect;
        }
        set {
            // Assigning a rect switches the icon off Element2D lookup for good, so UpdatePosition
            // then uses this rect instead of the named element.
            if(_rect != value) {
                useElement2D = false;    
                _rect = value;
                dirty = true;
            }
        }
    }
    
    /// <summary>
    /// Gets or sets the scale of this icon. 
    /// </summary>
    public float scale {
        get {
            return _scale;
        }
        set {
            if(_scale != value) {
                _scale =value;
                dirty = true;
            }
        }
    }
    
    /// <summary>
    /// Gets or sets the alpha level of this icon.
    /// </summary>
    public float alpha {
        get {
            return _alpha;
        }
        set {
            // Only the vertex colours are rewritten, so an alpha change needs no repositioning and
            // never sets dirty.
            if(_alpha != value) {
                _alpha = value;
                // Visibility is re-evaluated here, so an alpha of 0 or less hides the renderer and
                // a later positive alpha shows it again.
                ren.enabled = visible;
                Color[] cols = mesh.colors;
                for(int i = 0; i < cols.Length; i++) {
                    // The RGB of mainColor is reapplied here, so changing mainColor only takes
                    // effect on the next alpha change.
                    cols[i] = new Color(mainColor.r, mainColor.g, mainColor.b, _alpha);
                }
                mesh.colors = cols;
            }
        }
    }
    
    /// <summary>
    /// Gets or sets the texture for this icon.
    /// </summary>
    public Texture2D texture {
        get {
            return _texture;
        }
        set {
            // A new texture changes the material and the fit-width calculation, hence the material
            // swap and the dirty flag.
            if(_texture != value) {
                _texture = value;
                ren.enabled = visible;
                // A null texture leaves the previous material in place; the renderer is still
                // disabled because visible needs a texture.
                if(_texture != null) {
                    ren.sharedMaterial = GetMaterial(blending, sorting, _texture);
                }
                dirty = true;
            }
        }
    }
    
    /// <summary>
    /// Gets or sets the angle of rotation.
    /// </summary>
    public float angle {
        get {
            return _angle;
        }
        set {
            if(_angle != value) {
                _angle = value;
                dirty = true;
            }
        }
    }
    
    /// <summary>
    /// Gets or sets the icon's layer's depth. All HUD icons are actually situated
    /// inside their respective layers, which are all 2d boxes placed at the 
    /// camera's near clip plane . Setting a HUD icon to have a larger depth will
    /// move the icon closer to the camera on the z axis.
    /// </summary>
    public float depth {
        get {
            return _depth;
        }
        set {
            // The input is clamped before comparing, so values outside [0, 1] that clamp to the
            // current depth cause no refresh.
            if(_depth != Mathf.Clamp01(value)) {
                _depth = Mathf.Clamp01(value);
                dirty = true;
            }
        }
    }

    /// <summary>
    /// Gets the required shader source for the given settings.
    /// </summary>
    /// <returns>
    /// The required shader.
    /// </returns>
    /// <param name='type'>
    /// The blending type.
    /// </param>
    /// <param name='sorting'>
    /// The sorting setting.
    /// </param>
    public static string GetShader(BlendType type, Sorting sorting)
    {
        // Defaults are standard alpha blending and the overlay queue; each switch below only
        // overrides what its case changes.
        string blend = "\t\tBlend SrcAlpha OneMinusSrcAlpha";
        string tex = "\t\tSetTexture [_MainTex]{Combine texture * primary}";
        string sortingTags = "\t\tTags { \"Queue\"=\"Transparent+100\" \"IgnoreProjector\"=\"True\"  }";
        
        switch(type) {
            case BlendType.normal:
                break;
            case BlendType.add:
                blend = "\t\tBlend One One";
                // Additive blending premultiplies the colour by the texture alpha, because Blend
                // One One ignores the source alpha.
                tex = "\t\tSetTexture [_MainTex]{Combine texture * texture alpha}";
                break;
            case BlendType.multiply:
                // Multiply keeps the texture * primary combine; the destination colour is scaled
                // by the icon colour.
                blend = "\t\tBlend DstColor Zero ";
                break;
        }
        
        switch(sorting) {
            case Sorting.overlay:
                sortingTags = "\t\tTags { \"Queue\"=\"Transparent+100\" \"IgnoreProjector\"=\"True\"  }";
                break;
            case Sorting.background:
                // Background icons render in the Geometry queue, before transparent objects,
                // instead of after them at Transparent+100.
                sortingTags = "\t\tTags { \"Queue\"=\"Geometry\" \"IgnoreProjector\"=\"True\"  }";
                break;
        }        

        // Builds fixed-function ShaderLab source that is compiled by the Material(string)
        // constructor in GetMaterial; ZWrite stays off so icons never occlude each other through
        // depth.
        string shader = "Shader \"Hidden/HUDIcon\"" +
            "{\tProperties\t{\t\t_MainTex (\"Base (RGB)\", 2D) = \"white\" {}\t}" +
            "\tSubshader\t{"+ sortingTags +"\t\tZWrite Off\t\tLighting Off" +
            "\t\tColorMask RGB\t\tCull Back" + blend + "\t\tBindChannels\t\t{" +
            "\t\t\tBind \"Color\", color\t\t\tBind \"Vertex\", vertex" +
            "\t\t\tBind \"TexCoord\", texcoord\t\t}\t\tPass\t\t{" + tex +
            "\t\t}\t}}";
        
        return shader;

    }
    
    /// <summary>
    /// Whether this icon is visible or not.
    /// </summary>
    public bool visible {
        get {
            // The getter reads alpha, which starts at -1 until Awake assigns startAlpha, so an
            // icon is hidden before Awake.
            return texture != null && alpha > 0;
        }
    }
    
    /// <summary>
    /// A rectangle cutoff for icons.
    /// </summary>
    [Serializable]
    public class RectangleCutoff
    {
        /// <summary>
        /// Left cutoff limit.
        /// </summary>
        public float _left = 0f;
        
        /// <summary>
        /// Right cutoff limit.
        /// </summary>
        public float _right = 1f;
        
        /// <summary>
        /// Top cutoff limit.
        /// </summary>
        public float _top = 1f;
        
        /// <summary>
        /// Bottom cutoff limit.
        /// </summary>
        public float _bottom = 0f;
        
        /// <summary>
        /// The HUD icon this setting applies to.
        /// </summary>
        [HideInInspector]
        public HUDIcon icon;
        
        /// <summary>
        /// Constructs a new cutoff rectangle.
        /// </summary>
        /// <param name="l">
        /// The left border.
        /// </param>
        /// <param name="r">
        /// The right border.
        /// </param>
        /// <param name="t">
        /// The top border.
        /// </param>
        /// <param name="b">
        /// The bottom border.
        /// </param>
        public RectangleCutoff(float l, float r, float t, float b)
        {
            // Assigning through the properties sets dirty, which dereferences icon; field
            // initializers that run this constructor rely on the defaults matching (0, 1, 1, 0) so
            // no assignment fires before icon is set.
            left =l;
            right = r;
            top = t;
            bottom = b;
        }
        
        /// <summary>
        /// Gets or sets the left cutoff limit.
        /// </summary>
        public float left {
            get {
                return _left;
            }
            set {
                if(_left != value) {
                    _left = value;
                    dirty = true;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the right cutoff limit.
        /// </summary>
        public float right {
            get {
                return _right;
            }
            set {
                if(_right != value) {
                    _right = value;
                    dirty = true;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the top cutoff limit.
        /// </summary>
        public float top {
            get {
                return _top;
            }
            set {
                if(_top != value) {
                    _top = value;
                    dirty = true;
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the bottom cutoff limit.
        /// </summary>
        public float bottom {
            get {
                return _bottom;
            }
            set {
                if(_bottom != value) {
                    _bottom = value;
                    dirty = true;
                }
            }
        }
        
        /// <summary>
        /// Sets the icon to be dirty.
        /// </summary>
        [HideInInspector]
        public bool dirty {
            set {
                // Only true is forwarded; setting false never clears the icon's dirty flag.
                if(value) icon.dirty = true;
            }
        }
        
        /// <summary>
        /// Returns <see langword="true" /> if the settings are abnormal.
        /// </summary>
        public bool isAbnormal {
            get {
                // Exact float comparison against the full rectangle: any cropped edge makes the
                // cutoff abnormal.
                return !(left == 0 && right == 1 && bottom == 0 && top == 1);
            }
        }
    }
    
    /// <summary>
    /// Fade effect settings.
    /// </summary>
    public struct FadeData
    {
        public float alpha;
        public float duration;
        
        public FadeData(float to, float dur)
        {
            alpha = to;
            duration = dur;
        }
    }
    
    /// <summary>
    /// Materials are cached per blend type, sorting and texture.
    /// </summary>
    private static Dictionary<KeyValuePair<BlendType, Sorting>, Dictionary<Texture2D, Material>> matSet =
        new Dictionary<KeyValuePair<BlendType, Sorting>, Dictionary<Texture2D, Material>>();
    
    /// <summary>
    /// Gets the required material for the given settings.
    /// </summary>
    /// <returns>
    /// The required material.
    /// </returns>
    /// <param name='type'>
    /// The blending type.
    /// </param>
    /// <param name='sorting'>
    /// The sorting setting.
    /// </param>
    /// <param name='tex'>
    /// The texture.
    /// </param>
    public static Material GetMaterial(BlendType type, Sorting sorting, Texture2D tex)
    {   
        KeyValuePair<BlendType, Sorting> key = new KeyValuePair<BlendType, Sorting>(type, sorting);
        if(!matSet.ContainsKey(key)) {
            matSet.Add(key, new Dictionary<Texture2D, Material>());
        }
        Dictionary<Texture2D, Material> texSet = matSet[key];
        if(!texSet.ContainsKey(tex)) {
            // Materials are kept across scene loads and never removed from the cache, so each
            // blend/sorting/texture set is compiled once per run.
            Material m = new Material(GetShader(type, sorting));
            m.mainTexture = tex;
            DontDestroyOnLoad(m);
            texSet.Add(tex, m);
        }
        return texSet[tex];
    }
    
    private Renderer _ren;
    private static Mesh _quad = null;

    /// <summary>
    /// Lazily adds a MeshRenderer on first access, so any property setter that touches ren may run
    /// before Awake and still work.
    /// </summary>
    private Renderer ren {
        get {
            if(_ren == null) {
                _ren = gameObject.AddComponent<MeshRenderer>();
            }
            return _ren;
        }
    }
    
    /// <summary>
    /// Gets the quad mesh for this icon.
    /// </summary>
    public static Mesh quadMesh {
        get {
            if(_quad == null) {
                _quad = new Mesh();
                // Unit quad from -1 to 1, so RotateScaleMesh's half-extents map directly onto its
                // corners.
                _quad.vertices = new Vector3[] {
					new Vector3(-1, 1, 0),
					new Vector3(1, 1, 0),
					new Vector3(1, -1, 0),
					new Vector3(-1, -1, 0)
				};
				_quad.colors = new Color[] {
					Color.white,
					Color.white,
					Color.white,
					Color.white
				};
                _quad.uv = new Vector2[] {
					new Vector2(1, 1),
					new Vector2(0, 1),
					new Vector2(0, 0),
					new Vector2(1, 0)
				};
                // Wound to face away from the default view, which is why UpdatePosition points the
                // icon's forward opposite the HUD camera.
                _quad.triangles = new Int32[] {
					0, 2, 1,
					0, 3, 2
				};
                // The shared quad survives scene loads; Awake reads it through MeshFilter.mesh,
                // which gives each icon its own copy to edit.
                DontDestroyOnLoad(_quad);
            }
            return _quad;
        }
    }
    
    private Mesh mesh;
    
    private float _scale = 1;
    /// <summary>
    /// -1 differs from any real startAlpha, so the assignment in Awake always runs the alpha setter
    /// and writes vertex colours.
    /// </summary>
    private float _alpha = -1;
    public Texture2D _texture;
    /// <summary>
    /// -1 makes the first SetFrame always write UVs, including frame 0.
    /// </summary>
    private int currentFrame = -1;
    private TextureMapper mapper;
    public float _angle;
    public float _depth = 0f;
    public Rect _rect;
    
    /// <summary>
    /// When set to <see langword="true" /> this icon will update its position
    /// during the next frame refresh, provided it is needed.
    /// </summary>
    [HideInInspector]
    public bool dirty = false;
    
    /// <summary>
    /// The layer this icon belongs to.
    /// </summary>
    [HideInInspector]
    public HUDIconLayer layer;
    
    /// <summary>
    /// The main color for this image.
    /// </summary>
    public Color mainColor = Color.white;
    
    private void Awake()
    {
        // The back-reference must exist before any cutoff property is set, or the dirty forwarding
        // would dereference null.
        cutoffSettings.icon = this;
        MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
        meshFilter.mesh = quadMesh;
        mesh = meshFilter.mesh;
        if(overrideMaterial != null) {
            ren.sharedMaterial = overrideMaterial;
        } else if(texture != null) {
            ren.sharedMaterial = GetMaterial(blending, sorting, texture);   
        } else {
            ren.enabled = false;
        }
        mapper = new TextureMapper(horizontalCount, verticalCount);
        // Setting the tag here means the icon does not need to be tagged in the editor.
        gameObject.tag = "HUDIcon";
        // Must follow the mesh setup, as the alpha setter writes into the mesh's colours.
        alpha = startAlpha;
        SetFrame(startFrame);
    }
    
    private void Start()
    {
        // Registration waits until Start so that the layer lists only contain fully initialised
        // icons.
        HUDIconLayer.Register(this);
    }
    
    private void OnDestroy()
    {
        HUDIconLayer.Unregister(this);
        Destroy(mesh);
    }
    
    /// <summary>
    /// Initiates the fade effect for this icon.
    /// </summary>
    /// <param name="alpha">
    /// within the alpha range [0, 1]
    /// </param>
    /// <param name="duration">
    /// in seconds
    /// </param>
    public Coroutine FadeAlphaTo(float alpha, float duration)
    {
        // Stopping by name works only because the fade was started by name; a new fade replaces a
        // running one instead of racing it.
        StopCoroutine("FadeImpl");
        return StartCoroutine("FadeImpl", new FadeData(alpha, duration));
    }
    
    private IEnumerator FadeImpl(FadeData f)
    {
        Timer t = new Timer(f.duration);
        float from = alpha;
        // The Timer is tested as a bool for while it is still running; the final assignment after
        // the loop makes the last step land exactly on the target alpha.
        while(t) {
            alpha = Mathf.Lerp(from, f.alpha, t.progress);
            yield return null;
        }
        alpha = f.alpha;
    }
    
    private void RotateScaleMesh(float x, float y)
    {   
        Vector3[] pos = new Vector3[] { 
			new Vector3(-x, y, 0),
			new Vector3(x, y, 0),
			new Vector3(x, -y, 0),
			new Vector3(-x, -y, 0)
		};
        // Rotation about Z is skipped at zero so axis-aligned icons keep their exact corner
        // positions.
        if(angle != 0) {
            Quaternion rotation = Quaternion.Euler(0f, 0f, angle);
            for(int i = 0; i < pos.Length; i++) {
                pos[i] = rotation * pos[i];
            }
        }
        mesh.vertices = pos;
        // Bounds must follow the new vertices, or the renderer could be culled from its old
        // extent.
        mesh.RecalculateBounds();
    }
    
    /// <summary>
    /// Updates the on-screen position of this icon.
    /// </summary>
    public void UpdatePosition()
    {
        // Nothing is done without a texture, because the fit-width modes divide by its height and
        // invisible icons need no placement.
        if(texture == null || !dirty) return;
        Rect rect;
        if(useElement2D) {
            rect = Master2D.Rectangle(element2DName);
        } else {
            rect = this.rect;
        }
        
        // if stretching is none do nothing. Otherwise, handle strething.
        if(stretching == ContentStretch.fitWidthLeftAligned || stretching == ContentStretch.fitWidthRightAligned
            || stretching == ContentStretch.fitWidthCenterAligned) {
            // Fit-width keeps the texture aspect ratio from the rect height. Example: rect height
            // 50, texture 64x32 gives ratio 1.5625 and width 100.
            float hratio = rect.height / (float)texture.height;
            float currentWidth = texture.width * hratio;
            if(stretching == ContentStretch.fitWidthRightAligned) {
                rect.x = rect.x + rect.width - currentWidth;
            } else if(stretching == ContentStretch.fitWidthCenterAligned) {
                rect.x = rect.x + (rect.width - currentWidth) * 0.5f;
            }
            rect.width = currentWidth;
        }
        
        // layer is assigned by HUDIconLayer.Recalculate before this call, so positioning only
        // happens from the owning layer.
        Camera cam = layer.HUDCamera;
        
        Vector3 topLeft = cam.ScreenToWorldPoint(new Vector3(
            rect.x + rect.width * cutoffSettings.left,
            Screen.height - (rect.height * (1f - cutoffSettings.top) + rect.y),
            cam.nearClipPlane + 1.1f - depth
        ));
        Vector3 bottomRight = cam.ScreenToWorldPoint(new Vector3(
            rect.x + rect.width * cutoffSettings.right,
            Screen.height - (rect.height * (1f - cutoffSettings.bottom) + rect.y),
            cam.nearClipPlane + 1.1f - depth
        ));
        
        Vector3 diff = bottomRight - topLeft;
        
        transform.position = (topLeft + bottomRight) * 0.5f;
        transform.forward = -layer.HUDTransform.forward;
        
        // The mesh half-extents are the corner-to-corner distance projected onto the HUD axes, so
        // the quad exactly spans the cropped rect before scale.
        RotateScaleMesh(Vector3.Project(diff, layer.HUDTransform.right).magnitude * 0.5f * scale, 
            Vector3.Project(diff, layer.HUDTransform.up).magnitude * 0.5f * scale);
        // UVs are recomputed from the cutoff, so a crop restored to the full rectangle shows the
        // whole frame again.
        SetUV(cutoffSettings, currentFrame);
        
        // Cleared last, so an exception above leaves the icon dirty and it is retried next frame.
        dirty = false;  
    }
    
    private float MirrorX(float x)
    {
       // Mirroring flips around the middle of the whole texture, not the frame, so it is only
       // exact for single-frame atlases.
       return mirror == Mirror.mirrorX || mirror == Mirror.mirrorXY ? 1f - x : x;
    }
    
    private float MirrorY(float y)
    {
        return mirror == Mirror.mirrorY || mirror == Mirror.mirrorXY ? 1f - y : y;
    }
    
    /// <summary>
    /// Sets the texture UV offsets.
    /// </summary>
    public void SetUV(RectangleCutoff cutoffSettings, int frame)
    {
        // Corners follow the quad's vertex order: top right, top left, bottom left, bottom right.
        Vector2 offset = mapper.GetOffset(frame);
        mesh.uv = new Vector2[] {
					new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.right), MirrorY(offset.y + mapper.height * cutoffSettings.top)),
					new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.left), MirrorY(offset.y + mapper.height * cutoffSettings.top)),
					new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.left), MirrorY(offset.y + mapper.height * cutoffSettings.bottom)),
					new Vector2(MirrorX(offset.x + mapper.width * cutoffSettings.right), MirrorY(offset.y + mapper.height * cutoffSettings.bottom))
				};
		currentFrame = frame;
    }
    
    /// <summary>
    /// Sets the texture frame.
    /// </summary>
    /// <param name='frame'>
    /// in the range [0, verticalCount * horizontalCount).
    /// </param>
    public void SetFrame(int frame)
    {
        if(frame != currentFrame) {
            SetUV(cutoffSettings, frame);
        }
    }
    
    /// <summary>
    /// Sets the next animation frame.
    /// </summary>
    public void NextFrame()
    {
        // Wraps to frame 0 after the last frame. Example: a 2x2 atlas cycles through 0, 1, 2, 3,
        // 0.
        SetUV(cutoffSettings, (currentFrame + 1) % (verticalCount * horizontalCount));
    }
    
    /// <summary>
    /// Writes the specified digit (in range [0,9]) on the icons provided.
    /// </summary>
    public static void WriteDigits(HUDIcon[] location, Int32 number)
    {
        WriteDigits(location, number, true, Align.left);
    }
    
    /// <summary>
    /// Writes the specified digit (in range [0,9]) on the icons provided.
    /// </summary>
    public static void WriteDigits(List<HUDIcon> location, Int32 number)
    {
        WriteDigits(location, number, true, Align.left);
    }
    
    /// <summary>
    /// Writes the specified digit (in range [0,9]) on the icons provided.
    /// </summary>
    public static void WriteDigits(HUDIcon[] location, Int32 number, Boolean hideExcessDigits, Align align)
    {
        // Right alignment writes digit i, counted from the ones place, into the icon i slots from
        // the end.
        if(align == Align.right) {
            for(Int32 i = 0; i < location.Length; i++) {
                Int32 thisiconindex = location.Length - 1 - i;
                // Frame 15 is the blank frame; with hideExcessDigits false, missing leading digits
                // are drawn with whatever GetDigit returns instead.
                Int32 frame = Utils.HasDigit(number, i) || !hideExcessDigits ? Utils.GetDigit(number, i) : 15;
                location[thisiconindex].SetFrame(frame);
            }
        } else {
            // Left alignment counts the icons that have no digit and shifts the number left by
            // that many slots. Example: 3 icons and the number 42 give "42" in slots 0 and 1 and a
            // blank in slot 2.
            Int32 hidden = 0;
            for(Int32 i = 0; i < location.Length; i++) {
                if(Utils.HasDigit(number, i) == false)
                    hidden++;
            }
            for(Int32 i = 0; i < location.Length; i++) {
                Int32 thisiconindex = location.Length - 1 - i - hidden;
                if(thisiconindex < 0)
                    break;
                Int32 frame = Utils.HasDigit(number, i) || !hideExcessDigits ? Utils.GetDigit(number, i) : 15;
                location[thisiconindex].SetFrame(frame);
            }
            // The trailing slots freed by the shift are blanked with frame 15.
            for(int i = 0; i < hidden; i++) {
                int thisiconindex = location.Length - 1 - i;
                location[thisiconindex].SetFrame(15);
            }
        }
    }
    private void LateUpdate()
    {
        // Scrolling is time-based, so speed does not depend on frame rate.
        uvOffset += animationOffset * Time.deltaTime;
        if(renderer.enabled) {
            // renderer.materials creates a per-instance copy of the cached shared material, so
            // scrolling does not affect other icons that share the texture.
            renderer.materials[0].SetTextureScale("_MainTex", repeatOffset);
            renderer.materials[0].SetTextureOffset("_MainTex", uvOffset);
        }
    }
    /// <summary>
    /// Same logic as the array overload; the two must be changed together.
    /// </summary>
    public static void WriteDigits(List<HUDIcon> location, Int32 number, Boolean hideExcessDigits, Align align)
    {
        if(align == Align.right) {
            for(Int32 i = 0; i < location.Count; i++) {
                Int32 thisiconindex = location.Count - 1 - i;
                Int32 frame = Utils.HasDigit(number, i) || !hideExcessDigits ? Utils.GetDigit(number, i) : 15;
                location[thisiconindex].SetFrame(frame);
            }
        } else {
            Int32 hidden = 0;
            for(Int32 i = 0; i < location.Count; i++) {
                if(Utils.HasDigit(number, i) == false)
                    hidden++;
            }
            for(Int32 i = 0; i < location.Count; i++) {
                Int32 thisiconindex = location.Count - 1 - i - hidden;
                if(thisiconindex < 0)
                    break;
                Int32 frame = Utils.HasDigit(number, i) || !hideExcessDigits ? Utils.GetDigit(number, i) : 15;
                location[thisiconindex].SetFrame(frame);
            }
            for(int i = 0; i < hidden; i++) {
                int thisiconindex = location.Count - 1 - i;
                location[thisiconindex].SetFrame(15);
            }
        }
    }
}
