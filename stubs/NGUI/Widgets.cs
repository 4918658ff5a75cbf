// Stand-in for NGUI (UI library): UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, NGUIText, written from what the game's code calls; no rendering.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour {
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect {
	public enum Pivot { Center, Bottom }

	public Pivot pivot = Pivot.Center;
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha {
		get { return color.a; }
		set { color.a = value; }
	}

	/// <summary>
	/// Only rounds the local position; NGUI's also resets the scale to ±1, and sprites and textures
	/// take their image's size.
	/// </summary>
	public void MakePixelPerfect() {
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
	}
}

public static class NGUIText {
	public enum Alignment { Left, Center }
}

public class UILabel : UIWidget {
	public string text = "";
	public NGUIText.Alignment alignment;
	public int fontSize = 16;
	public int spacingX;
}

public class UISprite : UIWidget {
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIPanel : UIRect {
	public Vector2 clipOffset;
	float alphaValue = 1f;

	public override float alpha {
		get { return alphaValue; }
		set { alphaValue = value; }
	}
}
