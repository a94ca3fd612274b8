/// <summary>
/// 効果音の番号(SoundUtil.soundPlayOnShotNamekoSE に渡す)
/// </summary>
public class AudioData
{
	public enum SE_NAMEKO
	{
		SE_NAMEKO_BACK = 1,		// 戻る
		SE_NAMEKO_CLICK = 2,	// クリック
	}
}
