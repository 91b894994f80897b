/*
 * Unity component with no logic that only holds Inspector-set image collections, a string and a
 * material.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MaterialFinder : MonoBehaviour
{
	public Image[]			m_Images;
	public List<Image>		m_ImageList 	= new List<Image>();
	public List<Image>		m_RaycastList 	= new List<Image>();
	public string			m_MatToFind;
	public Material			m_Mat;
}
