/*
 * Draws flat contact shadows under a rigged character: one quad under the "Spine" bone, one under
 * each of the "LeftFoot" and "RightFoot" bones, and one under a "COG" bone when a vehicle texture
 * is set, each with its own material. Awake caches the shader property IDs and the quality level,
 * but nothing is built until ShowShadows runs, either directly or through Copy or FlipFeetShadow.
 * ShowShadows finds or creates each shadow object, attaches it to its bone, builds its quad and
 * only then sets _Initialized. From then on LateUpdate pins each shadow at height 0.02 under its
 * bone, sizes and fades it by the bone's height, and passes a matrix and an alpha to its material,
 * scaled by the fade started with Fade. HideShadows destroys the shadow objects and stops those
 * updates until ShowShadows runs again.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using SOLTALIX.Gameplay;

public class ContactShadow: MonoBehaviour
{
    #region Enums

    /// <summary>
    /// Selects how LateUpdate computes the shadow multiplier: None gives 1, In ramps from 0 to 1,
    /// Out ramps from 1 to 0.
    /// </summary>
    public enum eFADE
    {
        None,
        In,
        Out
    }

    /// <summary>
    /// TorsoAndFeet builds the hip, vehicle and both foot shadows; Torso builds the hip and vehicle
    /// shadows; Off builds nothing and makes Cleanup, ShowShadows, FlipFeetShadow and LateUpdate
    /// return at once.
    /// </summary>
    public enum eSHADOW_QUALITY : int
    {
        TorsoAndFeet,
        Torso,
        Off
    }
    #endregion

    #region Hip shadow Config

    public Texture TextureHip = null;

    /// <summary>
    /// Hip shadow size at or below HipMinY and at or above HipMaxY; LateUpdate lerps between them
    /// and multiplies by the object's Y scale. HipMinSize also sets the quad extents in
    /// UpdateBasicMesh.
    /// </summary>
    public float HipMinSize = 2.8f;
    public float HipMaxSize = 4.0f;

    /// <summary>
    /// Height band, in unscaled units, over which the hip shadow's alpha falls from 1 to 0 and its
    /// size grows from HipMinSize to HipMaxSize.
    /// </summary>
    public float HipMinY = 6.4f;
    public float HipMaxY = 12.0f;

    /// <summary>
    /// Multipliers on the hip quad's X and Z extents; UpdateBasicMesh also uses them for the
    /// vehicle quad, since both are built with isHip true.
    /// </summary>
    public float HipBaseWidth = 1.0f;
    public float HipBaseLength = 1.0f;

    // We offer the ability to change the degree of rotation for the offset if the hip graphics are offset
    public float DegreeOffsetHip = 0.0f;
    #endregion

    #region Hip Shadow local variables
    GameObject _HipShadowGameObject = null;
    Mesh _HipShadowMesh = null;
    Renderer _HipShadowRenderer;
    MeshFilter _HipShadowMeshFilter;
    Material _HipShadowMaterial = null;
    #endregion

    #region Feet shadow config

    /// <summary>
    /// FormerlySerializedAs lets serialized data stored under the named key load into the field
    /// below, so the inspector values are kept.
    /// </summary>
    [FormerlySerializedAs("_TextureFoot")]
    public Texture TextureFoot = null;

    [FormerlySerializedAs("leftFootDegree")]
    public float LeftDegreeFoot = 0.0f;

    [FormerlySerializedAs("rightFootDegree")]
    public float RightDegreeFoot = 0.0f;

    [FormerlySerializedAs("_baseFootWidth")]
    public float BaseWidthFoot = 1.0f;

    [FormerlySerializedAs("_baseFootLength")]
    public float BaseLengthFoot = 1.0f;
    
    /// <summary>
    /// Foot shadow size range, lerped by foot height between MinYFoot and MaxYFoot. Unlike the hip,
    /// the foot quad itself is built from BaseLengthFoot and BaseWidthFoot only.
    /// </summary>
    [FormerlySerializedAs("_minSizeFoot")]
    public float MinSizeFoot = 10.0f;

    [FormerlySerializedAs("_maxSizeFoot")]
    public float MaxSizeFoot = 30.0f;

    [FormerlySerializedAs("_minYFoot")]
    public float MinYFoot = 0f;

    [FormerlySerializedAs("_maxYFoot")]
    public float MaxYFoot = 2.0f;
    #endregion

    #region Feet Shadow local variables
    GameObject _LeftFootShadowGameObject = null;
    Mesh _LeftFootShadowMesh = null;
    Renderer _LeftFootShadowRenderer;
    MeshFilter _LeftFootShadowMeshFilter;
    Material _LeftFootShadowMaterial = null;

    GameObject _RightFootShadowGameObject = null;
    Mesh _RightFootShadowMesh = null;
    Renderer _RightFootShadowRenderer;
    MeshFilter _RightFootShadowMeshFilter;
    Material _RightFootShadowMaterial = null;

    /// <summary>
    /// Offsets in each foot bone's local X and Z (the vector's y goes to local Z) before the shadow
    /// is flattened onto the ground.
    /// </summary>
    public Vector2 OffsetRight = Vector2.zero;
    public Vector2 OffsetLeft = Vector2.zero;
    #endregion

    #region Vehicle shadow config

    /// <summary>
    /// Without this texture SetupVehicleShadow builds nothing. The vehicle size and height fields
    /// below work the same way as the hip ones, but apply to the "COG" bone.
    /// </summary>
    public Texture TextureVehicle = null;
    public float VehicleMinSize = 2.8f;
    public float VehicleMaxSize = 4.0f;

    public float VehicleMinY = 6.4f;
    public float VehicleMaxY = 12.0f;

    public float VehicleBaseWidth = 1.0f;
    public float VehicleBaseLength = 1.0f;

    public float DegreeOffsetVehicle = 0.0f;
    /// <summary>
    /// Offset in the "COG" bone's local X and Z; the vector's y is used as local Z.
    /// </summary>
    public Vector2 OffsetVehicle = Vector2.zero;
    #endregion

    #region Vehicle Shadow local variables
    GameObject _VehicleShadowGameObject = null;
    Mesh _VehicleShadowMesh = null;
    Renderer _VehicleShadowRenderer;
    MeshFilter _VehicleShadowMeshFilter;
    Material _VehicleShadowMaterial = null;
    #endregion

    #region Shader config

    /// <summary>
    /// Shader property names; Awake turns them into IDs, so the two ints below stay at -1 until
    /// Awake has run.
    /// </summary>
    string _ContactShadowObj2World = "_ContactShadowObj2World";
    string _ContactShadowAlpha = "_Alpha";

    int _ContactShadowObj2WorldProperty = -1;
    int _ContactShadowAlphaProperty = -1;

    /// <summary>
    /// Height of the quad vertices in mesh space, keeping the quad slightly above its own origin.
    /// </summary>
    float _YOffset = 0.01f;

    /// <summary>
    /// Gate for LateUpdate: set true at the end of ShowShadows and false in HideShadows, so
    /// per-frame updates never run on half-built or destroyed shadows.
    /// </summary>
    bool _Initialized = false;
    #endregion

    #region Local variables

    GameObject _HipGameObject = null;
    GameObject _LeftFootGameObject = null;
    GameObject _RightFootGameObject = null;
    /// <summary>
    /// When true, UpdateBasicMesh mirrors the quad's U coordinate, Attach gets the XY reflection
    /// plane instead of YZ, and LateUpdate negates every degree offset.
    /// </summary>
    bool _Flipped = false;

    GameObject _VehicleGameObject = null;

    eSHADOW_QUALITY _ShadowQuality = eSHADOW_QUALITY.Off;

    /// <summary>
    /// Found once by LateUpdate and then cached; LateUpdate skips the frame while no active camera
    /// is found.
    /// </summary>
    Camera _Camera = null;

    /// <summary>
    /// Last sizes computed in LateUpdate, already multiplied by the object's Y scale.
    /// </summary>
    float _hipSize = 1.0f;
    float _vehicleSize = 1.0f;

    eFADE _Fade = eFADE.None;
    /// <summary>
    /// Fade duration and the Time.time at which the ramp begins, which is the call time plus the
    /// delay.
    /// </summary>
    float _FadeTime = 0;
    float _FadeStartTime = 0;

    #endregion

    #region Public API

    /// <summary>
    /// Time.time + fadeDelay goes into _FadeStartTime, so during the delay the clamp in LateUpdate
    /// holds the ramp at 0. Example: Out at t = 10 with the defaults starts at 10.5; at t = 10.625
    /// the ramp is 0.125 / 0.25 = 0.5, so the multiplier is 0.5. A repeated Out does not restart a
    /// running fade-out, and In is taken only while the current mode is Out. None drops the fade at
    /// once and leaves the multiplier at 1.
    /// </summary>
    public void Fade(eFADE fade, float fadeTime = 0.25f, float fadeDelay = 0.50f)
    {
        if (fade == eFADE.None)
        {
            _Fade = eFADE.None;
        }
        else if (fade == eFADE.In && _Fade == eFADE.Out)
        {
            _Fade = fade;
            _FadeStartTime = Time.time + fadeDelay;
            _FadeTime = fadeTime;
        }
        else if (fade == eFADE.Out && _Fade != eFADE.Out)
        {
            _Fade = fade;
            _FadeStartTime = Time.time + fadeDelay;
            _FadeTime = fadeTime;
        }
    }
    #endregion

    #region Private interface 

    void Awake()
    {
        _ContactShadowObj2WorldProperty = Shader.PropertyToID(_ContactShadowObj2World);
        _ContactShadowAlphaProperty = Shader.PropertyToID(_ContactShadowAlpha);
        // The quality is read once here; later changes to PerformanceManager.ContactShadowQuality
        // have no effect on this component.
        _ShadowQuality = PerformanceManager.ContactShadowQuality;
    }

    void OnDestroy()
    {
        Cleanup();
    }

    /// <summary>
    /// Releases the shadow objects in the order the quality level built them. Meshes are detached
    /// from their filters before the objects are destroyed. Destroy is deferred and only valid in
    /// play mode, so the editor path uses DestroyImmediate. Feet are handled only under
    /// TorsoAndFeet, the only level that builds them.
    /// </summary>
    void Cleanup()
    {
        if(_ShadowQuality == eSHADOW_QUALITY.Off)
        {
            return;
        }

        if (_HipShadowMeshFilter != null)
        {
            _HipShadowMeshFilter.sharedMesh = null;
        }

        if(Application.isPlaying)
        {
            Destroy(_HipShadowGameObject);
        }
        else
        {
            DestroyImmediate(_HipShadowGameObject);
        }

        // Clearing the reference makes the next Setup call create a new material instead of
        // reusing this one.
        _HipShadowMaterial = null;

        if(_ShadowQuality == eSHADOW_QUALITY.TorsoAndFeet)
        {
            if(_RightFootShadowMeshFilter!=null)
            {
                _RightFootShadowMeshFilter.sharedMesh = null;
            }

            if(_LeftFootShadowMeshFilter!=null)
            {
                _LeftFootShadowMeshFilter.sharedMesh = null;
            }

            if(Application.isPlaying)
            {
                Destroy(_LeftFootShadowGameObject);
                Destroy(_RightFootShadowGameObject);
            }
            else
            {
                DestroyImmediate(_LeftFootShadowGameObject);
                DestroyImmediate(_RightFootShadowGameObject);
            }

            _LeftFootShadowMaterial = null;
            _RightFootShadowMaterial = null;
        }
    }

    /// <summary>
    /// Called from ShowShadows, so it may run many times; it reuses an existing "HipShadow" child
    /// found by name and the cached material and mesh, and only creates what is missing.
    /// </summary>
    void SetupHipShadow()
    {
        _HipGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "Spine");
        _HipShadowGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "HipShadow");
        if (_HipShadowGameObject == null)
        {
            // A new GameObject starts at the world origin, and assigning the parent keeps that
            // world position, so the midpoint below starts halfway between the origin and the
            // bone.
            _HipShadowGameObject = new GameObject("HipShadow", new Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
            _HipShadowGameObject.transform.parent = this.transform;
        }

        _HipShadowGameObject.layer = LayerMask.NameToLayer("TransparentFX");

        // Moves the shadow to the midpoint between its current position and the bone; on repeated
        // calls this draws it closer to the bone each time.
        Vector3 pos = (_HipShadowGameObject.transform.position + _HipGameObject.transform.position) / 2;
        _HipShadowGameObject.transform.position = pos;

        _HipShadowGameObject.transform.rotation = _HipGameObject.transform.rotation;

        GameplayUtils.GetOrAddComponent<SOLTALIX.Gameplay.AttachTransform>(_HipShadowGameObject);

        // The flip state picks both the mirror flag and the reflection plane passed to Attach, so
        // FlipFeetShadow has to rebuild through ShowShadows to change them.
        if (_Flipped)
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_HipShadowGameObject, this.gameObject, _HipGameObject.transform, true, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.XY, 0, 0);
        }
        else
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_HipShadowGameObject, this.gameObject, _HipGameObject.transform, false, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.YZ, 0, 0);
        }

        // Create components
        _HipShadowMeshFilter = _HipShadowGameObject.GetComponent<MeshFilter>();

        // Apply material
        if (_HipShadowMaterial == null)
        {
            // The material is created only if none is cached; HideShadows keeps the reference, so
            // showing again reuses the same instance.
            _HipShadowMaterial = new Material(Shader.Find("EB/Misc/ContactShadow"));
        }

        if (TextureHip)
        {
            _HipShadowMaterial.SetTexture("_MainTex", TextureHip);
        }

        // Resize Quad based on texture
        Vector4 scalev4 = new Vector4(HipMinSize, 1, HipMinSize, 1);
        // Starting scale for the shader; LateUpdate replaces the placement each frame through the
        // object-to-world matrix.
        _HipShadowMaterial.SetVector("_Scale", scalev4);

        // Set Materials
        _HipShadowRenderer = _HipShadowMeshFilter.GetComponent<Renderer>();
        // Assigning renderer.material gives this renderer the per-component material that
        // LateUpdate writes to.
        _HipShadowRenderer.material = _HipShadowMaterial;

        // Setup mesh data if it doesn't exist
        if (_HipShadowMeshFilter.sharedMesh == null)
        {
            _HipShadowMeshFilter.sharedMesh = new Mesh();
        }
        _HipShadowMesh = _HipShadowMeshFilter.sharedMesh;

        // Builds the quad from the hip settings; isHip true selects the HipMinSize-scaled extents.
        UpdateBasicMesh(_HipShadowMesh, true);
    }

    void SetupVehicleShadow()
    {
        // The vehicle shadow exists only when a vehicle texture is assigned and the rig has a
        // vehicle bone. LateUpdate checks both the bone and the shadow object before using them.
        if(TextureVehicle == null)
        {
            return;
        }

        // Without a "COG" bone, the vehicle objects stay null and LateUpdate skips the vehicle
        // block.
        _VehicleGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "COG");
        if (_VehicleGameObject == null)
        {
            return;
        }
        _VehicleShadowGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "VehicleShadow");
        if (_VehicleShadowGameObject == null)
        {
            _VehicleShadowGameObject = new GameObject("VehicleShadow", new Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
            _VehicleShadowGameObject.transform.parent = this.transform;
        }

        _VehicleShadowGameObject.layer = LayerMask.NameToLayer("TransparentFX");

        Vector3 pos = (_VehicleShadowGameObject.transform.position + _VehicleGameObject.transform.position) / 2;
        _VehicleShadowGameObject.transform.position = pos;

        _VehicleShadowGameObject.transform.rotation = _VehicleGameObject.transform.rotation;

        GameplayUtils.GetOrAddComponent<SOLTALIX.Gameplay.AttachTransform>(_VehicleShadowGameObject);

        if (_Flipped)
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_VehicleShadowGameObject, this.gameObject, _VehicleGameObject.transform, true, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.XY, 0, 0);
        }
        else
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_VehicleShadowGameObject, this.gameObject, _VehicleGameObject.transform, false, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.YZ, 0, 0);
        }

        // Create components
        _VehicleShadowMeshFilter = _VehicleShadowGameObject.GetComponent<MeshFilter>();

        // Apply material
        if (_VehicleShadowMaterial == null)
        {
            _VehicleShadowMaterial = new Material(Shader.Find("EB/Misc/ContactShadow"));
        }

        if (TextureVehicle)
        {
            _VehicleShadowMaterial.SetTexture("_MainTex", TextureVehicle);
        }

        // Resize Quad based on texture
        Vector4 scalev4 = new Vector4(VehicleMinSize, 1, VehicleMinSize, 1);
        _VehicleShadowMaterial.SetVector("_Scale", scalev4);

        // Set Materials
        _VehicleShadowRenderer = _VehicleShadowMeshFilter.GetComponent<Renderer>();
        _VehicleShadowRenderer.material = _VehicleShadowMaterial;

        // Setup mesh data if it doesn't exist
        if (_VehicleShadowMeshFilter.sharedMesh == null)
        {
            _VehicleShadowMeshFilter.sharedMesh = new Mesh();
        }
        _VehicleShadowMesh = _VehicleShadowMeshFilter.sharedMesh;

        // The vehicle quad is built with isHip true, so its extents come from HipMinSize,
        // HipBaseWidth and HipBaseLength, not from the vehicle fields.
        UpdateBasicMesh(_VehicleShadowMesh, true);
    }

    /// <summary>
    /// Same steps as SetupHipShadow for the "LeftFoot" bone. The bone and the shadow object are
    /// looked up only while their fields are null, so later calls reuse them; after HideShadows the
    /// destroyed object compares equal to null, so it is found or created again.
    /// </summary>
    void SetupLeftFootShadow()
    {
        if (_LeftFootGameObject == null)
        {
            _LeftFootGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "LeftFoot");
        }

        if (_LeftFootShadowGameObject == null)
        {
            _LeftFootShadowGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "LeftFootShadow");
            if (_LeftFootShadowGameObject == null)
            {
                _LeftFootShadowGameObject = new GameObject("LeftFootShadow", new Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
                _LeftFootShadowGameObject.transform.parent = this.transform;
            }
        }

        _LeftFootShadowGameObject.layer = LayerMask.NameToLayer("TransparentFX");

        Vector3 pos = (_LeftFootShadowGameObject.transform.position + _LeftFootGameObject.transform.position) / 2;
        _LeftFootShadowGameObject.transform.position = pos;

        _LeftFootShadowGameObject.transform.rotation = _LeftFootGameObject.transform.rotation;

        GameplayUtils.GetOrAddComponent<SOLTALIX.Gameplay.AttachTransform>(_LeftFootShadowGameObject);

        if (_Flipped)
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_LeftFootShadowGameObject, this.gameObject, _LeftFootGameObject.transform, true, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.XY, 0, 0);
        }
        else
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_LeftFootShadowGameObject, this.gameObject, _LeftFootGameObject.transform, false, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.YZ, 0, 0);
        }

        // Create components
        _LeftFootShadowMeshFilter = _LeftFootShadowGameObject.GetComponent<MeshFilter>();

        // Apply material
        if (_LeftFootShadowMaterial == null)
        {
            _LeftFootShadowMaterial = new Material(Shader.Find("EB/Misc/ContactShadow"));
        }

        if (TextureFoot)
        {
            _LeftFootShadowMaterial.SetTexture("_MainTex", TextureFoot);
        }

        // Resize Quad based on texture
        Vector4 scalev4 = new Vector4(MinSizeFoot, 1, MinSizeFoot, 1);
        _LeftFootShadowMaterial.SetVector("_Scale", scalev4);

        // Set Materials
        _LeftFootShadowRenderer = _LeftFootShadowMeshFilter.GetComponent<Renderer>();
        _LeftFootShadowRenderer.material = _LeftFootShadowMaterial;

        // Setup mesh data if it doesn't exist
        if (_LeftFootShadowMeshFilter.sharedMesh == null)
        {
            _LeftFootShadowMeshFilter.sharedMesh = new Mesh();
        }
        _LeftFootShadowMesh = _LeftFootShadowMeshFilter.sharedMesh;

        // No isHip flag, so the quad is built from the foot base length and width.
        UpdateBasicMesh(_LeftFootShadowMesh);
    }

    /// <summary>
    /// Mirrors SetupLeftFootShadow for the "RightFoot" bone and the "RightFootShadow" object.
    /// </summary>
    void SetupRightFootShadow()
    {
        if (_RightFootGameObject == null)
        {
            _RightFootGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "RightFoot");
        }

        if (_RightFootShadowGameObject == null)
        {
            _RightFootShadowGameObject = EB.Util.GetObjectExactMatch(this.gameObject, "RightFootShadow");
            if (_RightFootShadowGameObject == null)
            {
                _RightFootShadowGameObject = new GameObject("RightFootShadow", new Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
                _RightFootShadowGameObject.transform.parent = this.transform;
            }
        }

        _RightFootShadowGameObject.layer = LayerMask.NameToLayer("TransparentFX");

        Vector3 pos = (_RightFootShadowGameObject.transform.position + _RightFootGameObject.transform.position) / 2;
        _RightFootShadowGameObject.transform.position = pos;

        _RightFootShadowGameObject.transform.rotation = _RightFootGameObject.transform.rotation;

        GameplayUtils.GetOrAddComponent<SOLTALIX.Gameplay.AttachTransform>(_RightFootShadowGameObject);

        if (_Flipped)
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_RightFootShadowGameObject, this.gameObject, _RightFootGameObject.transform, true, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.XY, 0, 0);
        }
        else
        {
            SOLTALIX.Gameplay.AttachTransform.Attach(_RightFootShadowGameObject, this.gameObject, _RightFootGameObject.transform, false, SOLTALIX.Gameplay.GameplayUtils.ReflectionPlane.YZ, 0, 0);
        }

        // Create components
        _RightFootShadowMeshFilter = _RightFootShadowGameObject.GetComponent<MeshFilter>();

        // Apply material
        if (_RightFootShadowMaterial == null)
        {
            _RightFootShadowMaterial = new Material(Shader.Find("EB/Misc/ContactShadow"));
        }

        if (TextureFoot)
        {
            _RightFootShadowMaterial.SetTexture("_MainTex", TextureFoot);
        }

        // Resize Quad based on texture
        Vector4 scalev4 = new Vector4(MinSizeFoot, 1, MinSizeFoot, 1);
        _RightFootShadowMaterial.SetVector("_Scale", scalev4);

        // Set Materials
        _RightFootShadowRenderer = _RightFootShadowMeshFilter.GetComponent<Renderer>();
        _RightFootShadowRenderer.material = _RightFootShadowMaterial;

        // Setup mesh data if it doesn't exist
        if (_RightFootShadowMeshFilter.sharedMesh == null)
        {
            _RightFootShadowMeshFilter.sharedMesh = new Mesh();
        }
        _RightFootShadowMesh = _RightFootShadowMeshFilter.sharedMesh;

        UpdateBasicMesh(_RightFootShadowMesh);
    }

    /// <summary>
    /// Writes a unit-style quad in the XZ plane at height _YOffset. For the hip with HipMinSize 2.8
    /// and both base sizes 1, X and Z run from -1.4 to 1.4. For the feet, BaseLengthFoot sets the X
    /// extent and BaseWidthFoot the Z extent, with no size factor.
    /// </summary>
    private void UpdateBasicMesh(Mesh m, bool isHip = false)
    {
        Vector3[] verts = new Vector3[4];

        if (isHip)
        {
            //HIP
            verts[0] = new Vector3(-0.5f * HipMinSize * HipBaseWidth, _YOffset, -0.5f * HipMinSize * HipBaseLength);  // TL
            verts[1] = new Vector3(-0.5f * HipMinSize * HipBaseWidth, _YOffset, 0.5f * HipMinSize * HipBaseLength);  // TR
            verts[2] = new Vector3(0.5f * HipMinSize * HipBaseWidth, _YOffset, -0.5f * HipMinSize * HipBaseLength);   // BL
            verts[3] = new Vector3(0.5f * HipMinSize * HipBaseWidth, _YOffset, 0.5f * HipMinSize * HipBaseLength);    // BR
        }
        else
        {
            //FOOT
            verts[0] = new Vector3(-0.5f * BaseLengthFoot, _YOffset, -0.5f * BaseWidthFoot);  // TL
            verts[1] = new Vector3(-0.5f * BaseLengthFoot, _YOffset, 0.5f * BaseWidthFoot);  // TR
            verts[2] = new Vector3(0.5f * BaseLengthFoot, _YOffset, -0.5f * BaseWidthFoot);   // BL
            verts[3] = new Vector3(0.5f * BaseLengthFoot, _YOffset, 0.5f * BaseWidthFoot);    // BR
        }

        Vector2[] uv = new Vector2[4];
        // The flipped UVs swap U between the two X sides, which mirrors the texture left to right
        // while V stays the same.
        if (_Flipped)
        {
            uv[0] = new Vector2(1, 0);
            uv[1] = new Vector2(1, 1);
            uv[2] = new Vector2(0, 0);
            uv[3] = new Vector2(0, 1);
        }
        else
        {
            uv[0] = new Vector2(0, 0);
            uv[1] = new Vector2(0, 1);
            uv[2] = new Vector2(1, 0);
            uv[3] = new Vector2(1, 1);
        }

        int[] tris = new int[6];

        // The two triangles share the edge from vertex 1 to vertex 2 and wind the same way, so
        // both face the same side of the quad.
        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;

        tris[3] = 2;
        tris[4] = 1;
        tris[5] = 3;

        // Vertices are assigned before triangles so that the indices 0 to 3 are valid when a new,
        // empty mesh gets its triangle list.
        m.vertices = verts;
        m.uv = uv;
        m.triangles = tris;
    }

    /// <summary>
    /// Copies only the hip and foot textures, angle offsets, size ranges and height ranges. Base
    /// sizes, foot offsets and vehicle settings stay as they are. The shadows are then rebuilt with
    /// ShowShadows, which does nothing when quality is Off.
    /// </summary>
    public void Copy(ContactShadow src)
    {
        //FINAL HIP
        DegreeOffsetHip = src.DegreeOffsetHip;
        TextureHip = src.TextureHip;
        HipMinSize = src.HipMinSize;
        HipMaxSize = src.HipMaxSize;
        HipMinY = src.HipMinY;
        HipMaxY = src.HipMaxY;

        //FINAL FOOT
        LeftDegreeFoot = src.LeftDegreeFoot;
        RightDegreeFoot = src.RightDegreeFoot;
        TextureFoot = src.TextureFoot;
        MinSizeFoot = src.MinSizeFoot;
        MaxSizeFoot = src.MaxSizeFoot;
        MinYFoot = src.MinYFoot;
        MaxYFoot = src.MaxYFoot;
        ShowShadows();
    }

	/// <summary>
	/// Shows or hides the shadows without destroying them or stopping LateUpdate; each renderer is
	/// null-checked because only the ones the quality level and vehicle setup created exist.
	/// </summary>
	public void EnableShadows(bool enable)
	{
		if (_HipShadowRenderer != null)
		{
			_HipShadowRenderer.enabled = enable;
		}

		if (_LeftFootShadowRenderer != null)
		{
		    _LeftFootShadowRenderer.enabled = enable;
		}

		if (_RightFootShadowRenderer != null)
		{
			_RightFootShadowRenderer.enabled = enable;
		}
		if (_VehicleShadowRenderer != null)
		{
			_VehicleShadowRenderer.enabled = enable;
		}
	}

    public void HideShadows()
    {
        EB.Debug.LogWarning("HIDE SHADOWS");
        // Cleared first so LateUpdate stops using the shadow objects before Destroy, which is
        // deferred to the end of the frame, removes them. The materials and bone references are
        // kept for the next ShowShadows.
        _Initialized = false;

        if (_HipShadowGameObject != null)
        {
            Destroy(_HipShadowGameObject);
        }

        if (_LeftFootShadowGameObject != null)
        {
            Destroy(_LeftFootShadowGameObject);
        }

        if (_RightFootShadowGameObject != null)
        {
            Destroy(_RightFootShadowGameObject);
        }

        if (_VehicleShadowGameObject != null)
        {
            Destroy(_VehicleShadowGameObject);
        }
    }

    /// <summary>
    /// Can be called repeatedly; each Setup method reuses the objects it finds. The hip shadow is
    /// set up first, then the vehicle, then the feet only under TorsoAndFeet, and _Initialized is
    /// set last so LateUpdate never sees a partial setup.
    /// </summary>
    public void ShowShadows()
    {
        EB.Debug.LogWarning("SHOW SHADOWS - Quality: " + _ShadowQuality);

        if (_ShadowQuality == eSHADOW_QUALITY.Off)
        {
            return;
        }

        PlayerController playerController = this.gameObject.GetComponent<PlayerController>();
        if (playerController != null)
        {
            // A PlayerController with Id 1 forces the flipped layout. This only ever sets the flag
            // to true, so a false set by FlipFeetShadow does not hold for that player.
            if (playerController.Id == 1)
            {
                _Flipped = true;
            }
        }

        SetupHipShadow();
        SetupVehicleShadow();
        if (_ShadowQuality == eSHADOW_QUALITY.TorsoAndFeet)
        {
            SetupLeftFootShadow();
            SetupRightFootShadow();
        }

        _Initialized = true;
    }

	/// <summary>
	/// Rebuilds all shadows because the flip affects UVs, Attach arguments and the rotation offsets
	/// in LateUpdate; under Off the flag is left unchanged.
	/// </summary>
	public void FlipFeetShadow(bool isFlipped)
	{
		if (_ShadowQuality != eSHADOW_QUALITY.Off)
		{
			this._Flipped = isFlipped;
			ShowShadows();
		}
	}

    private void LateUpdate()
    {
        if (_ShadowQuality == eSHADOW_QUALITY.Off || !_Initialized)
        {
            return;
        }

        // The active camera is looked up only while none is cached, and the frame is skipped until
        // one is found.
        if(_Camera == null && !EB.Rendering.EBDeferredCamera.FindActiveCamera(ref _Camera))
        {
            return;
        }

        float shadowMul = 1.0f;

        switch(_Fade)
        {
            case eFADE.In:
                // Before _FadeStartTime the ratio is negative and clamps to 0, so a fade-in stays
                // invisible and a fade-out stays at full strength during the delay.
                shadowMul = Mathf.Clamp01((Time.time - _FadeStartTime) / _FadeTime);
              break;
             case eFADE.Out:
                shadowMul = 1.0f - Mathf.Clamp01((Time.time - _FadeStartTime) / _FadeTime);
                break;
            default:
                break;
        }

        // Bone heights are divided by this scale and shadow sizes are multiplied by it, so the Y
        // and size settings stay in unscaled units whatever the character's scale.
        float scale = this.transform.localScale.y;

        //Calculates the Hip's shadow transform
        float distFromGround = _HipGameObject.transform.position.y / scale;
        float dist01 = Mathf.Clamp01((distFromGround - HipMinY) / (HipMaxY - HipMinY));
        float alpha = 1.0f - dist01;

        _hipSize = Mathf.Lerp(HipMinSize, HipMaxSize, dist01) * scale;
        Vector4 hipScaleV4 = new Vector4(_hipSize, 1, _hipSize, 1);

        // The shadow follows the bone in X and Z but is pinned at world height 0.02, whatever the
        // bone's height.
        Vector3 offset = new Vector3(_HipGameObject.transform.position.x, 0.02f, _HipGameObject.transform.position.z);
        _HipShadowGameObject.transform.position = offset;

        // The shadow keeps its current yaw plus the configured offset, negated when flipped; pitch
        // and roll are dropped so the quad lies flat.
        Vector3 oldEulerAngles = _HipShadowGameObject.transform.eulerAngles;
        Quaternion rotation = Quaternion.Euler(new Vector3(0, oldEulerAngles.y + (DegreeOffsetHip * (_Flipped ? -1 : 1)), 0));

        // https://answers.unity.com/questions/380886/struggling-with-localtoworld-and-worldtolocal-matr.html
        Matrix4x4 l2wMat = Matrix4x4.TRS(offset, rotation, hipScaleV4);
        _HipShadowMaterial.SetMatrix(_ContactShadowObj2WorldProperty, l2wMat);

        _HipShadowMaterial.SetFloat(_ContactShadowAlphaProperty, alpha * shadowMul);

        //Calculates the Vehicle's shadow transform
        if (_VehicleGameObject != null && _VehicleShadowGameObject != null)
        {
            float distFromGroundVehicle = _VehicleGameObject.transform.position.y / scale;
            float dist01Vehicle = Mathf.Clamp01((distFromGroundVehicle - VehicleMinY) / (VehicleMaxY - VehicleMinY));
            float alphaVehicle = 1.0f - dist01Vehicle;

            _vehicleSize = Mathf.Lerp(VehicleMinSize, VehicleMaxSize, dist01Vehicle) * scale;
            Vector4 vehicleScaleV4 = new Vector4(_vehicleSize, 1, _vehicleSize, 1);
            Vector3 vehicleOffset = _VehicleGameObject.transform.TransformPoint(new Vector3(OffsetVehicle.x, 0, OffsetVehicle.y));

            vehicleOffset = new Vector3(vehicleOffset.x, 0.02f, vehicleOffset.z);

            _VehicleShadowGameObject.transform.position = vehicleOffset;

            Vector3 oldVehicleEulerAngles = _VehicleShadowGameObject.transform.eulerAngles;
            Quaternion vehicleRotation = Quaternion.Euler(new Vector3(0, oldVehicleEulerAngles.y + (DegreeOffsetVehicle * (_Flipped ? -1 : 1)), 0));

            // https://answers.unity.com/questions/380886/struggling-with-localtoworld-and-worldtolocal-matr.html
            Matrix4x4 vehiclel2wMat = Matrix4x4.TRS(vehicleOffset, vehicleRotation, vehicleScaleV4);
            _VehicleShadowMaterial.SetMatrix(_ContactShadowObj2WorldProperty, vehiclel2wMat);

            // The vehicle alpha is multiplied by 1 - shadowMul, the complement of what the other
            // shadows get, so it strengthens as they fade out and fades as they fade in.
            _VehicleShadowMaterial.SetFloat(_ContactShadowAlphaProperty, alphaVehicle * (1.0f - shadowMul));
        }

        if (_ShadowQuality == eSHADOW_QUALITY.TorsoAndFeet)
        {
            // After HideShadows has destroyed the foot shadows, this returns before the foot bones
            // are used.
            if (_LeftFootShadowGameObject == null || _RightFootShadowGameObject == null)
            {
                return;
            }

            // Calculates the left Foot shadow transform
            float leftDistFromGround = _LeftFootGameObject.transform.position.y / scale;
            // Same height-to-alpha and height-to-size mapping as the hip. With MinYFoot 0,
            // MaxYFoot 2 and scale 1, a foot at y = 0.5 gives 0.25, alpha 0.75 and size Lerp(10,
            // 30, 0.25) = 15.
            float leftDist01 = Mathf.Clamp01((leftDistFromGround - MinYFoot) / (MaxYFoot - MinYFoot));
            float leftAlpha = 1.0f - leftDist01;

            float leftFootSize = Mathf.Lerp(MinSizeFoot, MaxSizeFoot, leftDist01) * scale;
            // The left foot has a negative X scale, combined below with a -180 degree Z roll; TRS
            // applies scale, then the Z roll, then the yaw, so a local point (x, y, z) becomes
            // (size·x, -y, size·z) before the yaw and translation.
            Vector4 leftFootScaleV4 = new Vector4(-leftFootSize, 1, leftFootSize, 1);
            // TransformPoint places the configured offset in the foot bone's own space, so the
            // offset turns with the foot before the height is flattened to 0.02.
            Vector3 leftFootOffset = _LeftFootGameObject.transform.TransformPoint(new Vector3(OffsetLeft.x, 0, OffsetLeft.y));


            leftFootOffset = new Vector3(leftFootOffset.x, 0.02f, leftFootOffset.z);

            _LeftFootShadowGameObject.transform.position = leftFootOffset;

            Vector3 oldLeftFootEulerAngles = _LeftFootShadowGameObject.transform.eulerAngles;
            Quaternion leftFootRotation = Quaternion.Euler(new Vector3(0, oldLeftFootEulerAngles.y + (LeftDegreeFoot * (_Flipped ? -1 : 1)), -180));

            // https://answers.unity.com/questions/380886/struggling-with-localtoworld-and-worldtolocal-matr.html
            Matrix4x4 leftl2wMat = Matrix4x4.TRS(leftFootOffset, leftFootRotation, leftFootScaleV4);
            _LeftFootShadowMaterial.SetMatrix(_ContactShadowObj2WorldProperty, leftl2wMat);

            _LeftFootShadowMaterial.SetFloat(_ContactShadowAlphaProperty, leftAlpha * shadowMul);

            // Calculates the right Foot shadow transform
            float rightDistFromGround = _RightFootGameObject.transform.position.y / scale;
            float rightDist01 = Mathf.Clamp01((rightDistFromGround - MinYFoot) / (MaxYFoot - MinYFoot));
            float rightAlpha = 1.0f - rightDist01;

            float rightFootSize = Mathf.Lerp(MinSizeFoot, MaxSizeFoot, rightDist01) * scale;
            Vector4 rightFootScaleV4 = new Vector4(rightFootSize, 1, rightFootSize, 1);
            // Any height added here is replaced on the next line, which pins the right foot shadow
            // to world height 0.02 like the others.
            Vector3 rightFootOffset = (_RightFootGameObject.transform.TransformPoint(new Vector3(OffsetRight.x, 0, OffsetRight.y)) + (Vector3.up * 0.02f));

            rightFootOffset = new Vector3(rightFootOffset.x, 0.02f, rightFootOffset.z);

            _RightFootShadowGameObject.transform.position = rightFootOffset;

            Vector3 oldRightFootEulerAngles = _RightFootShadowGameObject.transform.eulerAngles;
            // The right foot uses no Z roll and a positive X scale, unlike the left foot, whose
            // mirroring comes from the negative X scale.
            Quaternion rightFootRotation = Quaternion.Euler(new Vector3(0, oldRightFootEulerAngles.y + (RightDegreeFoot * (_Flipped ? -1 : 1)), 0));

            // https://answers.unity.com/questions/380886/struggling-with-localtoworld-and-worldtolocal-matr.html
            Matrix4x4 rightl2wMat = Matrix4x4.TRS(rightFootOffset, rightFootRotation, rightFootScaleV4);
            _RightFootShadowMaterial.SetMatrix(_ContactShadowObj2WorldProperty, rightl2wMat);

            // Each foot fades by its own height and by the shared fade multiplier, so a raised
            // foot's shadow weakens while the other stays solid.
            _RightFootShadowMaterial.SetFloat(_ContactShadowAlphaProperty, rightAlpha * shadowMul);
        }

    }
    #endregion
}
