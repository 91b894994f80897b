/*
 * Maps inspector-assigned sprites by name so callers can look one up by string key through the
 * static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrowdGetSprite : MonoBehaviour {
    private static CrowdGetSprite _instance;

    public static CrowdGetSprite Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    public Sprite[] m_SpriteArray;
    private Dictionary<string, Sprite> m_Sprites;

	void Start () {
        m_Sprites = new Dictionary<string, Sprite>();
        for (int i = 0; i < m_SpriteArray.Length; i++)
        {
            // Two sprites with the same name make Add throw.
            m_Sprites.Add(m_SpriteArray[i].name, m_SpriteArray[i]);
        }
    }

    public Sprite GetSprite(string ID)
    {
        // Throws for an unknown ID, and fails if called before Start builds the dictionary.
        return m_Sprites[ID];
    }
}
