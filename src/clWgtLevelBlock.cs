/*
 * Level block widget that labels itself with its zero-based id plus one, so id 0 shows "1".
 */
using UnityEngine;

public class clWgtLevelBlock : MonoBehaviour 
{
	public int id;
	
	public TextMesh txtID;
	public TextMesh txtScore;
	
	public SpriteRenderer baseSprite;
	public SpriteRenderer lockSprite;
	
	// Use this for initialization
	void Start() 
	{
		txtID.text = (id +1).ToString();
	}
}
