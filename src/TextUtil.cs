/*
 * Reads localized strings from a language-specific "Localizable" text asset and sets text, color
 * and line spacing on a canvas. The asset is taken from GameData's cache when present, otherwise
 * from Resources. getTargetString returns the unescaped value of the first line keyed by the
 * quoted tag, or an empty string if none matches. The canvas helpers all act on the child named
 * "canvasText" and do nothing when the canvas or that child is missing.
 */
using UnityEngine;
using System; //環境変数などのclass

public static class	TextUtil {
    //! テキストデータから任意の文を取得
    public static string getTargetString(string tagName)
    {
        TextAsset textAsset;

        string stringData;

        GameData gameData = GameData.getInstance();
        string lang = LocalizeUtil.localizeSelectString();
        string cacheAssetName = "string/" + lang + "/" + "Localizable";

        // The cache is only read here; an asset loaded from Resources is not stored in it.
        if (null != gameData.cacheTextAsset.get(cacheAssetName))
        {
            textAsset = gameData.cacheTextAsset.get(cacheAssetName);
        }
        else
        {
            textAsset = (TextAsset)Resources.Load(cacheAssetName);
        }

        // テキストデータ取得
        stringData = textAsset.text;

        // Strips a leading U+FEFF byte order mark so that a key on the first line can still match.
        if( stringData[0] == 0xFEFF )
        {
            stringData = stringData.Substring(1,stringData.Length -1);
        }

        // 読み込んだデータを行に区切って代入
        string [] stts = stringData.Split ('\n');

        string[] splitString;
        string sendString = string.Empty;

        int index = 0;

        // Lines are split on '\n' only, and the first matching line wins.
        for (int i = 0; i != stts.Length; i++)
        {
            // The entry's key must be the whole quoted tag at the line's start.
            if (stts[i].TrimStart().StartsWith("\"" + tagName + "\"", StringComparison.Ordinal))
            {
                // Everything after the first '=' is the value.
                splitString = stts[i].Split(new char[] { '=' }, 2);

                // A literal backslash-n in the file becomes a real line break.
                splitString[1] = splitString[1].Replace("\\n", "\n");
                splitString[1] = splitString[1].Replace("\\\"", "\"");

                // The opening quote must be preceded by a space. For "k" = "Hi \"A\""; the value
                // is ' "Hi "A"";' after unescaping, and removing ' "' leaves 'Hi "A"";'.
                index = splitString[1].IndexOf(" \"");
                splitString[1] = splitString[1].Remove(index,2);

                // An escaped quote inside the value becomes a plain quote, but the closing quote
                // is still the last one, so it is removed with the ';' after it.
                index = splitString[1].LastIndexOf("\""); 
                // Continuing the example, the last quote sits just before ';', so cutting from it
                // yields 'Hi "A"'.
                sendString = splitString[1].Remove(index);

                break;
            }
        }

        return sendString;
    }

    /// <summary>
    /// CanvasからTextの対象を取得
    /// </summary>
    /// <param name="io_goCanvas">対象の Canvas のGameObject</param>
    /// <returns>Canvas内のText</returns>
    static UnityEngine.UI.Text getTextTarget(GameObject io_goCanvas)
    {
        if (null == io_goCanvas)
        {
            return null;
        }

        UnityEngine.UI.Text textComponent = null;
        // Searches only direct children and takes the first one named "canvasText".
        foreach (Transform childTransform in io_goCanvas.transform)
        {
            if (childTransform.name == "canvasText")
            {
                textComponent = childTransform.gameObject.GetComponent<UnityEngine.UI.Text>();
                break;
            }
        }
        return textComponent;
    }

    /// <summary>
    /// ライン整形
    /// </summary>
    /// <param name="io_goCanvas">対象の Canvas のGameObject</param>
    public static void setupTextCanvas(GameObject io_goCanvas)
    {
        UnityEngine.UI.Text textComponent = getTextTarget(io_goCanvas);
        if (null == textComponent)
        {
            return;
        }

        // Japanese text gets line spacing 1.1; every other language gets 1.0.
        if ("ja" == LocalizeUtil.localizeSelectString())
        {
            textComponent.lineSpacing = 1.1f;
        }
        else
        {
            textComponent.lineSpacing = 1.0f;
        }
    }

    public static void setCanvasText(GameObject io_goCanvas, string i_Text)
    {
        UnityEngine.UI.Text textComponent = getTextTarget(io_goCanvas);
        if (null == textComponent)
        {
            return;
        }

        textComponent.text = i_Text;
    }

    public static void setCanvasTextColor(GameObject io_goCanvas, Color i_Color)
    {
        UnityEngine.UI.Text textComponent = getTextTarget(io_goCanvas);
        if (null == textComponent)
        {
            return;
        }

        textComponent.color = i_Color;
    }
}
