/*
 * Shows drawTexture on a quad mesh sized in texture pixels. It keeps two materials, a plain cutout
 * one and a bumped-specular one, and uses useNormalMaps to choose between them. Awake builds both
 * materials, loads an optional normal map and specular map from Resources, and creates the mesh.
 * OnWillRenderObject swaps the material when the flag changes. Start gives the DPEntity on the
 * same object a PixelMask built from maskTexture and its offsets. When drawTexture is null, Awake
 * returns early and leaves the renderer, materials and mesh unset.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(DPEntity),typeof(MeshFilter),typeof(MeshRenderer))]
[AddComponentMenu("DP/DP Static Image")]
[ExecuteInEditMode]
public class DPStaticImage : MonoBehaviour {
	public int TextureWidth;
	public int TextureHeight;
	public Texture2D drawTexture;
	
	public Texture2D maskTexture;
	public int MaskOffsetX;
	public int MaskOffsetY;
	
	public int layer;
	
	Mesh mesh;
	
	private PixelMask mask;

	private bool _currentMaterialNormalmap = false;
	public bool useNormalMaps = false;

	/// <summary>
	/// This is the Z step per layer, so layer 3 puts the quad at z 0.003.
	/// </summary>
	private float ZLayerOffset = 0.001f;

	private Material matDefault;
	private Material matNormalmap;
	private MeshRenderer rend;
	
	/// <summary>
	/// Sets the same image on both materials so that switching useNormalMaps keeps it; Awake must
	/// have created them first.
	/// </summary>
	public void SetTexture(Texture2D tex) {
		matDefault.mainTexture = tex;
		matNormalmap.SetTexture("_MainTex", tex);
	}
	
	private void Awake() {
		if (drawTexture == null) return;
		
		rend = GetComponent<MeshRenderer>();
		
		matDefault = new Material(Shader.Find("DP/Cutout/Diffuse"));
		matNormalmap = new Material(Shader.Find("DP/Cutout/Bumped Specular"));

		matDefault.mainTexture = drawTexture;
		matNormalmap.SetTexture("_MainTex", drawTexture);
		// Try to load/setup specular/normalmap
		
		// Setup texture width and height

		TextureWidth = drawTexture.width;
		TextureHeight = drawTexture.height;
		// The resource base name is the texture name up to the first "_level"; e.g. "rock_level2"
		// looks up "rock_normal" and "rock_spec".
		string texName = drawTexture.name.Split(new string[]{"_level"}, StringSplitOptions.None)[0];

		Texture2D normal = Resources.Load(texName + "_normal", typeof(Texture2D)) as Texture2D;
		Texture2D spec = Resources.Load(texName + "_spec", typeof(Texture2D)) as Texture2D;
		
		if (normal == null) {
			// Without a normal map, a 1x1 flat-up normal texture is built so the bumped material
			// still gets a _BumpMap.
			normal = new Texture2D(1, 1, TextureFormat.ARGB32, false);
			normal.filterMode = FilterMode.Point;
			normal.SetPixels32(new Color32[]{new Color32(127, 127, 255, 255)});
			normal.Apply(false, true);
			matNormalmap.SetTexture("_BumpMap", normal);
			Debug.LogWarning("Normalmap não encontrado: " + drawTexture.name + "_normal");
		} else {
			if (spec == null) Debug.LogWarning("Specularmap não encontrado: spec_" + drawTexture.name);
			if (spec != null) {
				// The specular red channel is packed into the normal map's alpha only when both
				// have the same pixel count; otherwise the normal map stays unchanged.
				Color[] colors = normal.GetPixels();
				Color[] specColors = spec.GetPixels();
				if (colors.Length == specColors.Length) {
					for (int i=0; i<colors.Length; ++i) {
						colors[i].a = specColors[i].r;
					}
					normal.SetPixels(colors);
					normal.Apply();
				}
			} else {
				// With no specular map, the normal map's alpha is zeroed everywhere.
				Color[] colors = normal.GetPixels();
				for (int i=0; i<colors.Length; ++i) colors[i].a = 0;
				normal.SetPixels(colors);
				normal.Apply();
			}
			
			matNormalmap.SetTexture("_BumpMap", normal);
		}
		
		// Apply main material
		if (useNormalMaps)
			rend.sharedMaterial = matNormalmap;
		else 
			rend.sharedMaterial = matDefault;
		
		MeshFilter filter = GetComponent<MeshFilter>();
		
		mesh = new Mesh();
		filter.sharedMesh = mesh;
		
		SetupMesh();
		
	}
	
	private void OnWillRenderObject() {
		// Update real material only if it changes
		if (_currentMaterialNormalmap != useNormalMaps) {
			_currentMaterialNormalmap = useNormalMaps;
			if (useNormalMaps)
				rend.sharedMaterial = matNormalmap;
			else
				rend.sharedMaterial = matDefault;
		}
	}
	
	public void Start() {
		DPEntity ent = GetComponent<DPEntity>();
		if (ent != null && maskTexture != null) {
			ent.mask = mask = new PixelMask(maskTexture, MaskOffsetX, MaskOffsetY);
		}
	}
	
	private void SetupMesh() {
		// Setup vertices
		Vector3[] vertices = new Vector3[4];
		float Zpos = layer * ZLayerOffset;
		// Corners run from the origin in pixels, so a 64x32 texture spans (0,0) to (64,32).
		vertices[0] = new Vector3(0, 0, Zpos);
		vertices[1] = new Vector3(TextureWidth, 0, Zpos);
		vertices[2] = new Vector3(0, TextureHeight, Zpos);
		vertices[3] = new Vector3(TextureWidth, TextureHeight, Zpos);

		int[] triangles = new int[6];
		// The triangles 0-2-1 and 2-3-1 share the diagonal between vertices 1 and 2.
		triangles[0]=0; triangles[1]=2; triangles[2]=1;
		triangles[3]=2; triangles[4]=3; triangles[5]=1;
	
		Vector3[] normals = new Vector3[4];
		// All normals point along -Z.
		normals[0]=-Vector3.forward; normals[1]=-Vector3.forward;
		normals[2]=-Vector3.forward; normals[3]=-Vector3.forward;
	
		Vector2[] uv = new Vector2[4];
		uv[0]=new Vector2(0,0); uv[1]=new Vector2(1,0);
		uv[2]=new Vector2(0,1); uv[3]=new Vector2(1,1);

		Vector4[] tan = new Vector4[4];
		tan[0] = new Vector4(1,1,1,1);
		tan[1] = new Vector4(1,1,1,1);
		tan[2] = new Vector4(1,1,1,1);
		tan[3] = new Vector4(1,1,1,1);

		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.tangents = tan;
	}
	
}
