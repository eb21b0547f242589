/*
 * Controls how a unit's model looks. Init gathers the active skinned and plain mesh renderers
 * under this object and records each material's starting shader in m_listSaveShader. It also marks
 * renderers with a material whose name contains "mon_" (in any case) so they can take texture
 * swaps. Later calls change those materials in place: they restore saved shaders, switch to a
 * dissolve or transparent shader, tint, flash or retexture them. Equipment is attached by copying
 * skinned meshes onto existing part slots or by instantiating prefabs under them. Update advances
 * the flash fader once StartFlashOut has started it.
 */
using UnityEngine;
using System.Collections.Generic;
using nonstopCommon;

public class ModelControl : MonoBehaviour
{
	/// <summary>
	/// Set by Init. Several public methods return early while it is null, and OnChangeGraphicOption
	/// does nothing while it reports dead.
	/// </summary>
	private Unit m_OwnerUnit = null; 
	/// <summary>
	/// Equipment slots matched by m_ePartsType. GetParts takes the first match, while the weapon
	/// branch of ChangeParts handles every matching slot.
	/// </summary>
	public CParts[] m_meshParts = null;
	public Texture[] m_TexureVariations = null;
	protected SkinnedMeshRenderer[] m_SkinnedMeshRenderers = null;
	protected MeshRenderer[] m_MeshRenderers = null;
	public GameObject m_objShadowPlan = null;

	/// <summary>
	/// Last skin name asked for. ChangeSkin stores it even when no texture matches, and Init
	/// reapplies it.
	/// </summary>
	protected string 		m_strSelectTexureVariationName	= string.Empty;
	/// <summary>
	/// Only renderers in these two lists are retextured by ChangeSkin. The scan adds a renderer at
	/// most once.
	/// </summary>
	protected List<SkinnedMeshRenderer> m_listChangeSkinSkinnedMeshRenderer	= new List<SkinnedMeshRenderer>();
	protected List<MeshRenderer> m_listChangeSkinMeshRenderer	= new List<MeshRenderer>();

	/// <summary>
	/// Pairs each skinned renderer with the first material it had at Init, for
	/// OnChangeDefaultMaterial.
	/// </summary>
	protected List<stSkinnedMeshRenderer>		m_listDefaultSkinnedMeshRenderer	= new List<stSkinnedMeshRenderer>();
	
	protected Color m_colorBody	 	= Color.white;
	protected Color m_colorBuffBody = Color.white;			// 버프효과 컬러
	
	/// <summary>
	/// Alpha that ChangeDefaultColor writes into every tint. SetModelVisibility updates it.
	/// </summary>
	protected float m_fVisibility	= 1.0f;
	private Fader m_faderFlashOut	= new Fader();

	/// <summary>
	/// Material-to-shader pairs looked up by material reference in GetDefaultShader.
	/// </summary>
	private List<stSaveMaterialShader> m_listSaveShader = new List<stSaveMaterialShader>();

	private struct stSaveMaterialShader
	{
		public Material mat;
		public Shader shader;
	}

	/// <summary>
	/// Bones already found by GetUseBone. InitBone empties it.
	/// </summary>
	private List<Transform> m_templistUseBone = new List<Transform>();

	/// <summary>
	/// The getter multiplies the three scale axes, so it does not return what the setter took:
	/// setting Size = 2 gives scale (2,2,2), and reading Size then gives 8.
	/// </summary>
	public float Size
	{
		get
		{
			Vector3 vSize = transform.localScale;
			return vSize.x*vSize.y*vSize.z;
		}
		set
		{
			transform.localScale = new Vector3( value,value,value);
		}
	}
	
	/// <summary>
	/// Renderers must be gathered before the colour and skin steps, because those loop over the
	/// renderer arrays and lists filled here. ForceEnd stops any flash still running.
	/// </summary>
	public void Init( Unit owner)
	{
		m_OwnerUnit = owner;
		
		InitBone();
		InitMeshRenderer();
		InitModelColor();
		InitModelTextureVariation();
		
		m_faderFlashOut.ForceEnd();
    }

	private void InitBone()
	{
		m_templistUseBone.Clear();
	}

	/// <summary>
	/// For each renderer, records the shader of every material visited and adds the renderer to the
	/// change-skin list at its first "mon_" material.
	/// </summary>
	private void InitMeshRenderer()
	{
		m_SkinnedMeshRenderers	= GetComponentsInChildren<SkinnedMeshRenderer>();
		int nMaxLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];

			stSkinnedMeshRenderer newSkinnedMeshRenderer;
			newSkinnedMeshRenderer.m_MeshRenderer	= skinnedMesh;
			newSkinnedMeshRenderer.m_Material		= skinnedMesh.material;
			m_listDefaultSkinnedMeshRenderer.Add( newSkinnedMeshRenderer);

			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMesh.materials[nMat];
				SetInitShader( mat);
				
				// The break also stops shader recording for the later materials on that renderer.
				// GetDefaultShader returns null for those, so shader restores pass over them.
				if( mat.name.ToLower().Contains( "Mon_".ToLower()))
				{
					m_listChangeSkinSkinnedMeshRenderer.Add( skinnedMesh);
					break;
				}
			}
		}
		
		m_MeshRenderers	= GetComponentsInChildren<MeshRenderer>();
		nMaxLoop = m_MeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			MeshRenderer meshRender = m_MeshRenderers[n];
			
			int nMatLoop = meshRender.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = meshRender.materials[nMat];
				SetInitShader( mat);
				
				if( mat.name.ToLower().Contains( "Mon_".ToLower()))
				{
					m_listChangeSkinMeshRenderer.Add( meshRender);
					break;
				}
			}
		}

		OnChangeGraphicOption();
	}
	
	/// <summary>
	/// White counts as "no tint", so an untinted model keeps its material colours.
	/// </summary>
	private void InitModelColor()
	{
		if( m_colorBody == Color.white)
		{
			return;
		}
		
		ChangeDefaultColor( m_colorBody);
	}
	
	/// <summary>
	/// An empty name means no skin was chosen.
	/// </summary>
	private void InitModelTextureVariation()
	{
		if( m_strSelectTexureVariationName == string.Empty)
		{
			return;
		}
		
		ChangeSkin( m_strSelectTexureVariationName);
	}

	/// <summary>
	/// Only runs the flash while the fader is active, so idle frames cost one check.
	/// </summary>
	private void Update()
	{
		if( m_faderFlashOut.IsDoing())
		{
			m_faderFlashOut.Update( Time.deltaTime);
			UpdateFlashOut( m_faderFlashOut.GetCurValue());
		}
	}
	
	/// <summary>
	/// Puts back the recorded shader on skinned materials whose shader has changed and whose name
	/// contains "mob_", "sum_", "shu_" or "hero" (in any case). It does nothing before Init has
	/// gathered renderers, or while the owner is dead.
	/// </summary>
	public void OnChangeGraphicOption()
	{
		if( m_SkinnedMeshRenderers == null)
		{
			return;
		}
		
		if( m_OwnerUnit != null && m_OwnerUnit.IsDead())
		{
			return;
		}
		
		int nSkinnedMeshLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nSkinnedMeshLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];

			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMesh.materials[nMat];
				
				Shader pDefaultShader = GetDefaultShader( mat);
				// A null result means the material was never recorded, so it has no shader to go
				// back to.
				if( pDefaultShader == null)
				{
					continue;
				}
			 
				if( pDefaultShader == mat.shader)
				{
					continue;
				}
				
				if( mat.name.ToLower().Contains( "Mob_".ToLower()) == false &&
				    mat.name.ToLower().Contains( "Sum_".ToLower()) == false &&  
				    mat.name.ToLower().Contains( "Shu_".ToLower()) == false &&  
				    mat.name.ToLower().Contains( "Hero".ToLower()) == false)  
				{
					continue;
				}
				
				// This writes to mat itself, so on a renderer with several materials only the
				// material that passed the checks changes.
				mat.shader = pDefaultShader;
			}
		}
	}

	/// <summary>
	/// Appends without checking for duplicates. GetDefaultShader uses the first entry it finds for
	/// a material.
	/// </summary>
	private void SetInitShader( Material mat)
	{
		stSaveMaterialShader temp;
		temp.mat = mat;
		temp.shader = mat.shader;
		m_listSaveShader.Add( temp);
	}

	/// <summary>
	/// Checks the cache first, then searches the hierarchy. Only non-null results are cached, so a
	/// missing bone is searched for again on every call. The null test also skips cached bones that
	/// have since been destroyed.
	/// </summary>
	public Transform GetUseBone( string strBoneName)
	{
		int nMaxLoop = m_templistUseBone.Count;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			Transform pTransform = m_templistUseBone[n];
			if( pTransform != null && pTransform.name == strBoneName)
			{
				return pTransform;
			}
		}
		
		Transform find = TelrariaFuntion.FindChildTransform( transform, strBoneName);
		if( find != null)
		{
			m_templistUseBone.Add( find);
		}
		
		return find;
	}
	
	/// <summary>
	/// Helmet, armor, gloves and shoes swap the skinned mesh on their slot. Wings and weapons
	/// replace a prefab instance under their slot. Any other type does nothing.
	/// </summary>
	public void ChangeParts( string strPrefabs, string strEffect, CommDefine.EQUIP_DETAIL_TYPE equipType, int nLevel)
	{
		if(   CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET  == equipType
		   || CommDefine.EQUIP_DETAIL_TYPE.EDT_ARMOR  == equipType
		   || CommDefine.EQUIP_DETAIL_TYPE.EDT_GLOVES == equipType
		   || CommDefine.EQUIP_DETAIL_TYPE.EDT_SHOES  == equipType)
		{
			ChangeSkinnedMeshParts( strPrefabs, equipType);
		}
		else if( CommDefine.EQUIP_DETAIL_TYPE.EDT_WINGS == equipType)
		{
			CParts pParts = GetParts( equipType);
			if( pParts == null) 
			{
				return;
			}
			// Asking again for the prefab already attached does nothing, so the wings object is
			// not rebuilt.
			if( pParts.m_strPartsPrefabsName == strPrefabs)
			{
				return;
			}
			// The name is stored before loading. If the prefab is missing, the slot is left empty,
			// and a later call with the same name returns at the equality check above.
			pParts.m_strPartsPrefabsName = strPrefabs;

			// The old wings object is removed before the new one is loaded.
			Destroy( pParts.m_objChildParts);

			GameObject pPrefabsParts = ResourceManager.Instance.GetEffectPrefab( strPrefabs);
			if( pPrefabsParts != null)
			{
				GameObject pChildParts = Instantiate( pPrefabsParts) as GameObject;
				pChildParts.transform.parent = pParts.m_meshParts;
				pChildParts.transform.localPosition	= Vector3.zero;
				pChildParts.transform.localRotation	= Quaternion.identity;
				pChildParts.transform.localScale	= Vector3.one;
				pParts.m_objChildParts = pChildParts;
			}
		}
		// 무기
		else if( CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON == equipType)
		{
			// The prefab is fetched once, before the slot loop, and shared by every weapon slot.
			GameObject pPrefabsParts = ResourceManager.Instance.GetEquipPrefab( strPrefabs);

			if( m_meshParts == null)
			{
				return;
			}

			int nMaxLoop = m_meshParts.Length;
			for( int n = 0; n < nMaxLoop; ++n)
			{
				CParts pParts = m_meshParts[n];
				if( pParts.m_ePartsType == equipType)
				{	// 이전하고 동일 아이템
					// For the same weapon, only the enchant effect is refreshed. The weapon object
					// itself is kept.
					if( pParts.m_strPartsPrefabsName == strPrefabs)
					{
						WeaponEnchantEffect( pParts, strEffect, nLevel);
					}
					else
					{
						pParts.m_strPartsPrefabsName = strPrefabs;
						
						// The old weapon is removed. Any effect parented under it goes with it.
						NGUITools.Destroy( pParts.m_objChildParts);

						if( pPrefabsParts != null)
						{
							GameObject pChildParts = Instantiate( pPrefabsParts) as GameObject;
							pChildParts.transform.parent = pParts.m_meshParts;
							pChildParts.transform.localPosition	= Vector3.zero;
							pChildParts.transform.localRotation	= Quaternion.identity;
							pChildParts.transform.localScale	= Vector3.one;
							pParts.m_objChildParts = pChildParts;
							
							if( CommDefine.EQUIP_DETAIL_TYPE.EDT_WEAPON == equipType)
							{
								WeaponEnchantEffect( pParts, strEffect, nLevel);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Records the effect name first. An empty name then returns before anything is destroyed, so
	/// an effect already attached stays.
	/// </summary>
	private void WeaponEnchantEffect( CParts parts, string strEffect, int nLevel)
	{
		parts.m_strPartsEffectName = strEffect;
		
		if( strEffect == string.Empty)
		{
			return;
		}
		
		Destroy( parts.m_objPartsEffect);
		
		GameObject pPrefabsEffects = ResourceManager.Instance.GetEffectPrefab( strEffect);
		
		if( pPrefabsEffects == null)
		{
			Debug.LogError( "Weapon Effect [ " + strEffect + " ] Not Resource");
			return;
		}
		
		GameObject pEffectsParts = Instantiate( pPrefabsEffects) as GameObject;
		// Parented under the weapon instance, so the effect follows the weapon and is removed
		// along with it.
		pEffectsParts.transform.parent = parts.m_objChildParts.transform;
		pEffectsParts.transform.localPosition	= Vector3.zero;
		pEffectsParts.transform.localRotation	= Quaternion.identity;
		pEffectsParts.transform.localScale		= Vector3.one;
		parts.m_objPartsEffect = pEffectsParts;
	}
	
	/// <summary>
	/// Copies mesh, materials and bones from the matching child of the part prefab onto the
	/// renderer already in the slot. It does nothing if the owner or slot is missing, or if the
	/// slot already holds this prefab.
	/// </summary>
	private void ChangeSkinnedMeshParts( string strPrefabs, CommDefine.EQUIP_DETAIL_TYPE equipType)
	{
		CParts pParts = GetParts( equipType);
		if( m_OwnerUnit == null || pParts == null || pParts.m_strPartsPrefabsName == strPrefabs)
		{
			return;
		}

		GameObject objCloneModelParts	= ResourceManager.Instance.GetUnitPrefab( strPrefabs);

		// Armor maps to "armor", shoes to "boots", gloves to "glove" and helmet to "helmet". Any
		// other type gives an empty name and returns.
		string strPartsName				= GetPartsNameByType( equipType);
		if( strPartsName == string.Empty)
		{
			return;
		}

		GameObject newParts =  (GameObject)Object.Instantiate( TelrariaFuntion.FindChildTransformByIncludeName( objCloneModelParts.transform, strPartsName).gameObject);
		if( newParts == null)
		{
			return;
		}

		SkinnedMeshRenderer skinnedMeshRef = newParts.GetComponent<SkinnedMeshRenderer>();
		SkinnedMeshRenderer skinnedMeshNew = pParts.m_meshParts.GetComponent<SkinnedMeshRenderer>();

		skinnedMeshNew.sharedMesh		= skinnedMeshRef.sharedMesh;
		skinnedMeshNew.materials		= skinnedMeshRef.materials;

		// The prefab's bones are mapped by name onto the owner's skeleton, in the same order. The
		// copied mesh's bone weights index into this array by position, so the order must match.
		// For example, a prefab bone "Spine" becomes the owner's child transform named "Spine".
		Transform[] listTransform		= new Transform[skinnedMeshRef.bones.Length];
		for( int n = 0; n < skinnedMeshRef.bones.Length; ++n)
		{
			listTransform[n] = TelrariaFuntion.FindChildTransform( m_OwnerUnit.GetTrans(), skinnedMeshRef.bones[n].name);
		}

		skinnedMeshNew.bones			= listTransform;
		skinnedMeshNew.rootBone			= TelrariaFuntion.FindChildTransform( m_OwnerUnit.GetTrans(), skinnedMeshRef.rootBone.name);
		skinnedMeshNew.localBounds		= skinnedMeshRef.localBounds;

		// The temporary instance was only a source for the mesh, materials and bones, so it is
		// removed once they are copied.
		Object.Destroy(newParts);
	}
	
	/// <summary>
	/// Returns the first slot of the given type, or null.
	/// </summary>
	private CParts GetParts( CommDefine.EQUIP_DETAIL_TYPE equipType)
	{
		int nMaxLoop = m_meshParts.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			if( m_meshParts[n].m_ePartsType == equipType)
			{
				return m_meshParts[n];
			}
		}
		return null;
	}
	
	private string GetPartsNameByType( CommDefine.EQUIP_DETAIL_TYPE equipType)
	{
		if( CommDefine.EQUIP_DETAIL_TYPE.EDT_ARMOR == equipType)
		{
			return "armor";
		}
		if( CommDefine.EQUIP_DETAIL_TYPE.EDT_SHOES == equipType)
		{
			return "boots";
		}
		if( CommDefine.EQUIP_DETAIL_TYPE.EDT_GLOVES == equipType)
		{
			return "glove";
		}
		if( CommDefine.EQUIP_DETAIL_TYPE.EDT_HELMET == equipType)
		{
			return "helmet";
		}
				
		return string.Empty;
	}
	
	/// <summary>
	/// Switches each skinned material that has "_Diffuse_map" or "_rim_color" to the dissolve
	/// shader, with noise and ramp textures. It returns true if any material switched. If either
	/// texture fails to load, it returns false, even when earlier materials have already switched.
	/// </summary>
	public bool OnChangeDissolveShader()
	{
		bool bSuccess = false;
		
		if( m_OwnerUnit == null)
		{
			return false;	
		}
		
		Texture2D pNoise	= null;
		Texture2D pRamp		= null;
		
		int nMaxLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];

			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMesh.materials[nMat];
				
				// A new material is made only to get the dissolve shader and to carry the diffuse
				// texture across.
				Material pDissolveMat = new Material( Shader.Find( "Shader Forge/Dissolve"));
				
				if( mat.HasProperty( "_Diffuse_map") == true)
				{
					pDissolveMat.SetTexture( "_diffuse", mat.GetTexture( "_Diffuse_map"));
				}
				else if( mat.HasProperty( "_rim_color") == false)
				{
					continue;
				}
				
				// Each texture is loaded at most once per call and reused for the remaining
				// materials.
				if( pNoise == null)
				{
					pNoise	= Resources.Load<Texture2D>( "CustomShader/sf_noise_clouds_01");
				}
				if( pRamp == null)
				{
					pRamp	= Resources.Load<Texture2D>( "CustomShader/sf_gradient_ramp_01");
				}
				
				if( pNoise == null || pRamp == null)
				{
					return false;
				}
				
				// As in OnChangeGraphicOption, every change is written to the material being
				// checked.
				mat.shader = pDissolveMat.shader;
				mat.SetTexture( "_diffuse", pDissolveMat.GetTexture( "_diffuse"));
				mat.SetTexture( "_node_9068", pNoise);
				mat.SetTexture( "_ramp", pRamp);
				
				bSuccess = true;
			}
		}
		
		return bSuccess;
	}
	
	/// <summary>
	/// Materials on the dissolve shader take the value in "_node_2690". All other materials take it
	/// in "_Die_Slide".
	/// </summary>
	public void SetDissolveShaderValue( float fVisibility)
	{
		SetDissolveShaderValue( fVisibility, m_SkinnedMeshRenderers);
	}
	
	private void SetDissolveShaderValue(  float fVisibility, SkinnedMeshRenderer[] skinnedMeshRenderers)
	{
		int nMaxLoop = skinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			int nMatLoop = skinnedMeshRenderers[n].materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMeshRenderers[n].materials[nMat];

				if( mat.shader.name.Equals( "Shader Forge/Dissolve"))
				{
					mat.SetFloat( "_node_2690", fVisibility);
				}
				else
				{
					mat.SetFloat( "_Die_Slide", fVisibility);
				}
			}
		}
    }
	
	/// <summary>
	/// Runs the fader from 0 to 1 over fTime seconds.
	/// </summary>
	public void StartFlashOut( float fTime = 0.1f)
	{
		m_faderFlashOut.Start( 0.0f, 1.0f, fTime, TelrariaMath.EaseType.linear);
	}
	
	private void UpdateFlashOut( float fValue)
	{
		// sin(v·180°) rises and falls over the fader's run. At v = 0.5 it gives 1, the brightest
		// point, and at v = 1 it gives sin 180°, which is 0, so the flash ends dark.
		float fIn = Mathf.Sin( fValue * 180.0f * Mathf.Deg2Rad);
		float fOut = fIn;
		
		int nMaxLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];
			
			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMesh.materials[nMat];
				// Written on every skinned material, whatever its shader.
				mat.SetFloat( "_flash", fOut);
			}
		}
	}

	/// <summary>
	/// Sets "_MainTex" on every material of the marked renderers, including materials on those
	/// renderers that did not match "mon_".
	/// </summary>
	public void ChangeSkin( string strTexName)
	{
		if( strTexName == string.Empty)
		{
			return;
		}
		
		m_strSelectTexureVariationName = strTexName;
		
		Texture texSkin = GetTextureVariations( strTexName);
		
		if( texSkin == null)
		{
			return;
		}
	
		int nSkinnedMeshChangeSkinLoop = m_listChangeSkinSkinnedMeshRenderer.Count;
		for( int n = 0; n < nSkinnedMeshChangeSkinLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_listChangeSkinSkinnedMeshRenderer[n];
			
			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMesh.materials[nMat];
				
				mat.SetTexture( "_MainTex", texSkin);
			}
		}
		
		nSkinnedMeshChangeSkinLoop = m_listChangeSkinMeshRenderer.Count;
		for( int n = 0; n < nSkinnedMeshChangeSkinLoop; ++n)
		{
			MeshRenderer meshRenderer = m_listChangeSkinMeshRenderer[n];
			
			int nMatLoop = meshRenderer.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = meshRenderer.materials[nMat];
				
				mat.SetTexture( "_MainTex", texSkin);
			}
		}
	}
	
	/// <summary>
	/// First variation with this exact name, or null.
	/// </summary>
	private Texture GetTextureVariations( string strTexName)
	{
		int nMaxLoop = m_TexureVariations.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			if( m_TexureVariations[n].name == strTexName)
			{
				return m_TexureVariations[n];
			}
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Replaces the first material of each skinned renderer with the named one from
	/// ResourceManager. Plain mesh renderers are left alone.
	/// </summary>
	public void OnChangeMaterial( string strMaterialName)
	{
		if( m_OwnerUnit == null  || strMaterialName == string.Empty)
		{
			return;
		}
		
		int nMaxLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];
			skinnedMesh.material = ResourceManager.Instance.GetMaterial( strMaterialName);
		}
	}
	
	/// <summary>
	/// Puts back the first material each renderer had at Init. Renderers found after Init have no
	/// record and are skipped.
	/// </summary>
	public void OnChangeDefaultMaterial()
	{
		if( m_OwnerUnit == null)
		{
			return;
		}
		
		int nMaxLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];
			
			stSkinnedMeshRenderer stmr = GetSkinnedMeshRendererForMaterial( skinnedMesh);
			if( stmr.m_MeshRenderer == null)
			{
				continue;
			}
			
			skinnedMesh.material = stmr.m_Material;
		}
		
	}
	
	/// <summary>
	/// A struct with a null renderer is the "not found" result that the caller checks for.
	/// </summary>
	private stSkinnedMeshRenderer GetSkinnedMeshRendererForMaterial( SkinnedMeshRenderer skinnedMesh)
	{
		int nMaxLoop = m_listDefaultSkinnedMeshRenderer.Count;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			if( m_listDefaultSkinnedMeshRenderer[n].m_MeshRenderer == skinnedMesh)
			{
				return m_listDefaultSkinnedMeshRenderer[n];
			}
		}

		stSkinnedMeshRenderer temp;
		temp.m_MeshRenderer		= null;
		temp.m_Material			= null;
		return temp;
	}
    
    /// <summary>
    /// The alpha is always replaced by m_fVisibility. For example, red at visibility 0.5 is written
    /// as (1, 0, 0, 0.5). A null renderer array is skipped, so a call before Init changes nothing.
    /// </summary>
    public void ChangeDefaultColor( Color color)
	{
		color.a = m_fVisibility;

		if (m_SkinnedMeshRenderers != null )
        {
			int nMaxLoop = m_SkinnedMeshRenderers.Length;
			for( int n = 0; n < nMaxLoop; ++n)
			{
				int nMatLoop = m_SkinnedMeshRenderers[n].materials.Length;
				for( int nMat = 0; nMat < nMatLoop; ++nMat)
				{
					Material mat = m_SkinnedMeshRenderers[n].materials[nMat];	
					mat.SetColor( "_Color", color);
				}
			}
        }
        if (m_MeshRenderers != null )
        {
			int nMaxLoop = m_MeshRenderers.Length;
			for( int n = 0; n < nMaxLoop; ++n)
			{
				int nMatLoop = m_MeshRenderers[n].materials.Length;
				for( int nMat = 0; nMat < nMatLoop; ++nMat)
				{
					Material mat = m_MeshRenderers[n].materials[nMat];	
					mat.SetColor( "_Color", color);
				}
			}
        }
    }
	
	/// <summary>
	/// Only exactly 1.0 restores the recorded shaders. Any other value, even 0.999, moves every
	/// skinned material to "Transparent/Diffuse". Plain mesh renderers are not touched here.
	/// </summary>
	public void SetModelVisibility( float fVisibility)
	{
		m_fVisibility = fVisibility;
		
		if( fVisibility == 1.0f)
		{
			InitMaterialShader();
			return;
		}
		
		int nMaxLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];
			
			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				// The shader and the alpha are both set on each material.
				skinnedMesh.materials[nMat].shader = Shader.Find( "Transparent/Diffuse");
				
				if(skinnedMesh.materials[nMat].HasProperty( "_Color") == true)
				{
					Color color = skinnedMesh.materials[nMat].GetColor( "_Color");
					skinnedMesh.materials[nMat].SetColor( "_Color", new Color( color.r, color.g,color.b,  fVisibility));					
				}
			}
		}

	}

	/// <summary>
	/// For each material with a recorded shader, puts that shader back and sets its "_Color" alpha
	/// to 1. Materials with no record keep their shader and alpha.
	/// </summary>
	private void InitMaterialShader()
	{
		if( m_SkinnedMeshRenderers == null)
		{
			return;
		}

		int nSkinnedMeshLoop = m_SkinnedMeshRenderers.Length;
		for( int n = 0; n < nSkinnedMeshLoop; ++n)
		{
			SkinnedMeshRenderer skinnedMesh = m_SkinnedMeshRenderers[n];
			
			int nMatLoop = skinnedMesh.materials.Length;
			for( int nMat = 0; nMat < nMatLoop; ++nMat)
			{
				Material mat = skinnedMesh.materials[nMat];
				
				Shader pDefaultShader = GetDefaultShader( mat);
				if( pDefaultShader != null)
				{
					mat.shader = pDefaultShader;
					if(mat.HasProperty( "_Color") == true)
					{
						Color color = mat.GetColor( "_Color");
						color.a = 1.0f;
						mat.SetColor( "_Color", color);					
					}
				}
			}
		}
	}

	/// <summary>
	/// Matches by material reference, so the material must be the same object recorded at Init.
	/// Returns null when there is no match.
	/// </summary>
	private Shader GetDefaultShader( Material mat)
	{
		int nMaxLoop = m_listSaveShader.Count;
		for( int n = 0; n < nMaxLoop; ++n)
		{
			if( m_listSaveShader[n].mat == mat)
			{
				return m_listSaveShader[n].shader;
			}
		}

		return null;
	}
}
