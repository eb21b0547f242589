/*
 * Fades obstacle objects to see-through when a swept capsule between two points comes near them.
 * Awake records each direct child of the configured parents, along with its capsule collider and
 * every mesh renderer's material and original shader. TestTransparent measures the distance from
 * the sweep to each object's capsule axis, switches nearby objects to a transparent shader at
 * alpha 0.2 and lists them. When a call finds no object near, every listed object gets its shader
 * and full alpha back. Start adds the UI and gameplay scenes when their managers are absent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TerrainManager : MonoBehaviour
{
	private class TransparentInfo
	{
		public Transform m_Trans;

		public CapsuleCollider m_capsuleCol;

		public List<stMeshRender> m_listShader;

		public bool m_bTransparent = false;
	}

	/// <summary>
	/// Holds the renderer's material and the shader it had at collection time, which
	/// InitTransparent puts back.
	/// </summary>
	private struct stMeshRender
	{
		public Material mat;

		public Shader shader;

		public MeshRenderer meshRenderer;
	}

	/// <summary>
	/// Each direct child of these parents becomes one candidate, and renderers anywhere below that
	/// child fade with it.
	/// </summary>
	public Transform[] m_TransTransparentObjectParent;

	private List<TransparentInfo> m_listTransparentObjectInfo = new List<TransparentInfo>();

	/// <summary>
	/// Objects currently faded. The list is cleared only when a call finds nothing near.
	/// </summary>
	private List<TransparentInfo> m_listTransparentedObject = new List<TransparentInfo>();

	// Methods
	private void Awake()
	{
		TransparentObjectCollection();
	}

	private void Start()
	{
		// Opening this scene alone pulls in the UI and game scenes; when their managers already
		// exist, nothing is loaded.
		if(GameObject.FindObjectOfType(typeof(UIManager)) == null)
			UnityEngine.SceneManagement.SceneManager.LoadScene("04_UI_InGame", LoadSceneMode.Additive);

		if (GameObject.FindObjectOfType(typeof(GamePlayManager)) == null)
			UnityEngine.SceneManagement.SceneManager.LoadScene("03_InGame", LoadSceneMode.Additive);
    }

	private void TransparentObjectCollection()
	{
		int trans_count = m_TransTransparentObjectParent.Length;

		for (int i = 0; i < trans_count; i++)
		{
			int count = m_TransTransparentObjectParent[i].childCount;

			for (int k = 0; k < count; k++)
			{
				Transform trans = m_TransTransparentObjectParent[i].GetChild(k);

				TransparentInfo transInfo = new TransparentInfo();
				transInfo.m_Trans = trans;
				transInfo.m_listShader = new List<stMeshRender>();
				transInfo.m_capsuleCol = trans.GetComponent<CapsuleCollider>();

				MeshRenderer[] meshList = trans.GetComponentsInChildren<MeshRenderer>();
				for (int j = 0; j < meshList.Length; j++)
				{
					stMeshRender shaderTmp;

					shaderTmp.meshRenderer = meshList[j];
					// Reading .material gives the renderer its own material instance, so later
					// shader and color changes touch only this object.
					shaderTmp.mat = meshList[j].material;
					shaderTmp.shader = meshList[j].material.shader;

					transInfo.m_listShader.Add(shaderTmp);
				}

				m_listTransparentObjectInfo.Add(transInfo);
			}
		}
	}

	public void TestTransparent( Vector3 vStart, Vector3 vEnd, float fRadius)
	{
		bool bTransparent = false;

		Transform transformTree = null;
		CapsuleCollider capsuleCol = null;

		for (int i = 0, count = m_listTransparentObjectInfo.Count; i < count; i++)
		{
			transformTree = m_listTransparentObjectInfo[i].m_Trans;
			capsuleCol = m_listTransparentObjectInfo[i].m_capsuleCol;

			float radius = capsuleCol.radius * transformTree.localScale.x;
			// Both sizes are scaled by localScale.x alone.
			float height = capsuleCol.height * transformTree.localScale.x;

			//하단.
			Vector3 vTreeStart = transformTree.position;
			// The axis runs between the centres of the capsule's end spheres. A radius of 0.5,
			// height of 3 and scale of 2 give radius 1 and height 6, so the axis spans pos.y+1 to
			// pos.y+5.
			vTreeStart.y += radius;

			//상단.
			Vector3 vTreeEnd = vTreeStart;
			height -= radius * 2;
			// A capsule shorter than its diameter collapses to a single point.
			if (height < 0)
				height = 0;

			vTreeEnd.y += height;

			float fDistance = TelrariaMath.GetDistanceSegment( vStart, vEnd, vTreeStart, vTreeEnd );

			if (fDistance <= capsuleCol.radius + fRadius)
			{
				Debug.DrawLine(vStart, vEnd, Color.white);
				Debug.DrawLine(vTreeStart, vTreeEnd);
				StartTransparent(transformTree);
				bTransparent = true;
			}
		}

		// Faded objects stay faded until a call finds nothing near; then all of them are restored
		// at once.
		if( bTransparent == false)
		{
			InitTransparent();
		}
	}

	private void StartTransparent( Transform transTree)
	{
		// An object that is already faded is skipped, so it is not faded twice or listed again.
		if (IsTransparented(transTree) == true)	return;

		for( int i = 0, count = m_listTransparentObjectInfo.Count; i < count; i++)
		{
			if( m_listTransparentObjectInfo[i].m_Trans == transTree)
			{
				for (int j = 0, count2 = m_listTransparentObjectInfo[i].m_listShader.Count; j < count2; j++)
				{
					Material mat = m_listTransparentObjectInfo[i].m_listShader[j].mat;

					Material newMat = new Material(Shader.Find("Mobile/Transparent/Vertex Color"));
					if (mat.HasProperty("_MainTex"))
					{
						newMat.SetTexture("_MainTex", mat.GetTexture("_MainTex"));
					}

					Color color = Color.white;
					// Mobile/VertexLit materials start from white, while others keep their _Color
					// tint. Alpha is 0.2 in both cases.
					if (mat.shader.name == "Mobile/VertexLit")
					{
						color = Color.white;
					}
					else
					{
						color = mat.GetColor("_Color");
					}
					color.a = 0.2f;

					// Only the shader of newMat is put on the stored material.
					mat.shader = newMat.shader;
					mat.color = color;
				}

				m_listTransparentedObject.Add(m_listTransparentObjectInfo[i]);
				break;
			}
		}
	}

	private void InitTransparent()
	{
		for (int i = 0, count = m_listTransparentedObject.Count; i < count; i++)
		{
			for (int j = 0, count2 = m_listTransparentedObject[i].m_listShader.Count; j < count2; j++)
			{
				Material mat = m_listTransparentedObject[i].m_listShader[j].mat;
				Shader shader = m_listTransparentedObject[i].m_listShader[j].shader;

				// The tint is kept and only alpha goes back to 1 before the original shader
				// returns.
				Color color = mat.GetColor("_Color");
				color.a = 1.0f;
				mat.color = color;
				mat.shader = shader;

			}
		}

		m_listTransparentedObject.Clear();
	}

	private bool IsTransparented(Transform transTree)
	{
		for (int i = 0, count = m_listTransparentedObject.Count; i < count; i++)
		{
			if( m_listTransparentedObject[i].m_Trans == transTree)
			{
				return true;
			}
		}
		return false;
	}


}
