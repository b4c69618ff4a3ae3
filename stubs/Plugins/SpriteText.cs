// Stand-in for the GUI package's SpriteText component: the text, its colour and anchor. It is shown or
// hidden by its object's Renderer.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Upper_Left, Middle_Center }

	public string text = "";
	public Color color = Color.white;
	public Anchor_Pos anchor;

	public void SetColor(Color c)
	{
		color = c;
	}
}
