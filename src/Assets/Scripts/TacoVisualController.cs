using UnityEngine;

public class TortillaVisualController : MonoBehaviour
{

	public Transform m_Point1;
	public Transform m_Point2;

	// Be careful with the textures you set up here
	public Texture[] m_Textures;

	// The indexes are from what to what texture can we display from the list of textures.
	public int m_FromTexIndex;
	public int m_ToTexIndex;

	Material m_Mat;

	Vector4 v_P1;
	Vector4 v_P2;

	int m_OldTex;
	int m_CurID;

	// Use this for initialization
	void Start()
	{
		Debug.Log( "Name: " + name );
		m_Mat = GetComponent<Renderer>().sharedMaterial;
		v_P1 = new Vector4();
		v_P2 = new Vector4();

		// Set this so it shows a random spin on the Zero element.
		m_OldTex = Random.Range( m_FromTexIndex, m_ToTexIndex);

		SetTextures();
	}

	// Update is called once per frame
	void Update()
	{
		v_P1.x = m_Point1.position.x;
		v_P1.y = m_Point1.position.y;
		v_P1.z = m_Point1.position.z;

		v_P2.x = m_Point2.position.x;
		v_P2.y = m_Point2.position.y;
		v_P2.z = m_Point2.position.z;

		m_Mat.SetVector("_Point1", v_P1);
		m_Mat.SetVector("_Point2", v_P2);
	}

	public void SetTextures()
	{
		m_Mat.SetTexture("_MainTex", m_Textures[m_OldTex]);
		TacoManager.Instance.UpdateSmallPieces( m_OldTex );

		if( m_FromTexIndex == 0 )
		{
			m_CurID = 0;
		}
		else
		{
			m_CurID = m_CurID == m_ToTexIndex - 1 ? m_FromTexIndex : m_CurID + 1;
		}

		m_OldTex = m_CurID;
		m_Mat.SetTexture("_ToTex", m_Textures[m_OldTex]);
	}

	public void SetAfterTexture()
	{
		 m_OldTex = Random.Range( m_FromTexIndex, m_ToTexIndex);
		m_Mat.SetTexture("_ToTex", m_Textures[m_OldTex]);
	}
}
