/// <summary>
/// String helpers for name input: a char counts as full-width unless it falls in a few fixed
/// code-unit ranges, GetByteCount adds one extra for full-width and for upper-case chars, and
/// IsSurrogate reports whether any UTF-16 surrogate appears.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// 引数に指定した文字が全角文字かどうかを判定する
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    public static bool IsEM(char c)
    {
        // Ranges are excluded rather than listed, so any char outside them, such as 'あ', counts as
        // full-width, while plain ASCII such as 'A' (0x41) falls in the first range.
        return !(
            0x0000 <= c && c < 0x0081 ||
            0xFF61 <= c && c < 0xFFA0 ||
            c == 0xF8F0 ||
            0xF8F1 <= c && c < 0xF8F4);
    }

    /// <summary>
    /// 文字列のバイト数を取得する
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static int GetByteCount(this string self)
    {
        var count = 0;
        for (var i = 0; i < self.Length; i++)
        {
            if (IsEM(self[i]))
            {
                count++;
            }
            //	大文字の場合2バイト処理
            else if (char.IsUpper(self[i]))
            {
                // Upper-case letters that aren't full-width also count as two, so "Ab" gives 3 and
                // "あb" also gives 3.
                count++;
            }
            count++;
        }
        return count;
    }

    /// <summary>
    /// サロゲートかどうかをチェック
    /// </summary>
    /// <param name="self"></param>
    /// <returns></returns>
    public static bool IsSurrogate(this string self)
    {
        var isSurrogate = false;
        for (var i = 0; i < self.Length; i++)
        {
            if (char.IsSurrogate(self[i]))
            {
                isSurrogate = true;
                break;
            }
        }
        return isSurrogate;
    }
}
