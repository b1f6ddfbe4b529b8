using UnityEngine;

/// <summary>
/// A TextMesh showing the text of stringID in the current language, with that language's font and
/// character size.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class MultilanguageTextMesh : MonoBehaviour
{
	public string stringID;

	[SerializeField]
	private Font[] fonts;
	[SerializeField]
	private float[] characterSizes;

	public TextMesh text
	{
		get { return GetComponent<TextMesh>(); }
	}

	public void UpdateText()
	{
		text.text = BxAds.GetInstance().GetLanguageValue(stringID);
	}

	public void SetFont()
	{
		int language = Configuration.Instance.currentLanguage;
		if (language < fonts.Length)
			text.font = fonts[language];
	}

	public void ResizeText()
	{
		int language = Configuration.Instance.currentLanguage;
		if (language < characterSizes.Length)
			text.characterSize = characterSizes[language];
	}
}
