/*
 * Holds static helpers used across the game. They save and load text files under Unity's
 * persistentDataPath, optionally encrypted with Rijndael and stored as Base64. They turn byte
 * sizes, time spans, enum values and server error codes into Japanese display strings, mask a
 * fixed word list, map the running platform to asset-bundle folder names, and compute level-based
 * growth values. The fileName overloads of Write and Read both resolve against persistentDataPath
 * and use encryption, so data written by one is read back by the other. Encrypt and Decrypt each
 * derive the key and IV again from the same constants on every call, so no state is shared besides
 * constants and the encoder. File and crypto failures are caught as SystemException, logged
 * through NLDebug, and returned as false or null instead of being thrown.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// ユーティリティクラス
/// </summary>
public static class Utility {
    #region 定数

    /// <summary>
    /// 暗号化パスワード
    /// </summary>
    private const string Pass = "jgiakdnvjahngtiz";

    /// <summary>
    /// アセットバンドル出力ディレクトリ名
    /// </summary>
    public const string AssetBundlesOutputPath = "AssetBundles";

    /// <summary>
    /// アセットバージョンファイル名
    /// </summary>
    public const string AssetVersionFileName = "AssetVersionList.json";

    #endregion

    #region フィールド

    /// <summary>
    /// エンコーダー
    /// BOMなしUTF8で使用する.
    /// </summary>
    private static Encoding EncUTF8N = new UTF8Encoding(false);

    #endregion

    #region 公開メソッド

    #region 読み込み書き出し

    /// <summary>
    /// persistentDataPathにファイル書き出し
    /// </summary>
    /// <param name="saveData"> 保存データ </param>
    /// <param name="fileName"> ファイル名 </param>
    /// <returns> 成否 </returns>
    public static bool Write(string saveData, string fileName) {
        // Relative names are resolved under persistentDataPath; if fileName is an absolute path,
        // Path.Combine returns it unchanged, so the file goes there instead.
        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        // This overload always encrypts, matching Read(fileName), which always decrypts.
        return Write(saveData, filePath, true);
    }

    /// <summary>
    /// ファイル書き出し
    /// </summary>
    /// <param name="saveData"> 保存データ </param>
    /// <param name="filePath"> 保存先 </param>
    /// <param name="encrypt"> 暗号化を行うかどうか(falseはテスト用) </param>
    /// <returns> 成否 </returns>
    public static bool Write(string saveData, string filePath, bool encrypt) {
        // Starts as success; only the catch below turns it to false.
        bool result = true;

        try {
            // 暗号化
            string exportData;
            // With encrypt true the file holds Base64 ciphertext from Encrypt; with false it holds
            // the raw text, which only Read(filePath, false) returns unchanged.
            if (encrypt) {
                exportData = Encrypt(saveData);
            } else {
                exportData = saveData;
            }

            // 書き出し
            File.WriteAllText(filePath, exportData, EncUTF8N);
        } catch (SystemException e) {
            // A missing parent directory also ends here as false, because this overload does not
            // create it, unlike the byte overload.
            NLDebug.Log(e.Message);
            result = false;
        }

        return result;
    }

    /// <summary>
    /// バイト配列書き出し
    /// </summary>
    /// <param name="bytes"> 保存データ </param>
    /// <param name="filePath"> 保存先 </param>
    /// <returns> 成否 </returns>
    public static bool Write(byte[] bytes, string filePath) {
        // An existing file at filePath is replaced, not appended to.
        bool result = true;

        try {
            // ディレクトリがない場合作る
            if (!Directory.Exists(Path.GetDirectoryName(filePath))) {
                // CreateDirectory also builds any missing intermediate folders, so WriteAllBytes
                // finds the whole path in place.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            }

            // 書き込み
            File.WriteAllBytes(filePath, bytes);
        } catch (SystemException e) {
            // IO, permission and path errors are all logged and reported as false.
            NLDebug.Log(e.Message);
            result = false;
        }

        return result;
    }

    /// <summary>
    /// persistentDataPathからデータ読み込み
    /// </summary>
    /// <param name="fileName"> 読み込むファイル名 </param>
    /// <returns> データ </returns>
    public static string Read(string fileName) {
        // Uses the same location as Write(saveData, fileName), ExistsFile and DeleteByFileName.
        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        // Always decrypts, so it only reads back files that were written with encryption.
        return Read(filePath, true);
    }

    /// <summary>
    /// データ読み込み
    /// </summary>
    /// <param name="filePath"> 読み込むファイル </param>
    /// <param name="decrypt"> 復号化 </param>
    /// <returns> 書かれているデータ </returns>
    public static string Read(string filePath, bool decrypt) {
        string saveData = null;

        // A missing file returns null without logging; the catch below also returns null, so null
        // alone does not tell a missing file from an unreadable one.
        if (!File.Exists(filePath)) {
            return null;
        }

        // 読み込み.
        try {
            // Write stores UTF-8 without a BOM, and Base64 ciphertext is plain ASCII, so reading
            // with Encoding.UTF8 gives back the same characters.
            string readData = File.ReadAllText(filePath, Encoding.UTF8);

            // 読み込んだデータを復号化.
            if (decrypt) {
                // Malformed Base64 (FormatException) and a failed padding check
                // (CryptographicException) both derive from SystemException, so a corrupted or
                // plain-text file yields null here instead of throwing.
                saveData = Decrypt(readData);
            } else {
                saveData = readData;
            }
        } catch (SystemException e) {
            NLDebug.Log(e.Message);
            saveData = null;
        }

        return saveData;
    }

    /// <summary>
    /// ファイル名から削除
    /// </summary>
    /// <param name="fileName"> ファイル名 </param>
    /// <returns> 成否 </returns>
    public static bool DeleteByFileName(string fileName) {
        // Resolves against persistentDataPath like the fileName overloads of Write and Read.
        return Delete(Path.Combine(Application.persistentDataPath, fileName));
    }

    /// <summary>
    /// ファイル削除
    /// </summary>
    /// <param name="filePath"> ファイルパス </param>
    /// <returns> 成否 </returns>
    public static bool Delete(string filePath) {
        // A file that is already absent counts as successfully deleted.
        if (!File.Exists(filePath)) {
            return true;
        }

        bool result = true;
        try {
            // ファイル削除
            File.Delete(filePath);
        } catch (SystemException e) {
            // A locked or protected file is logged and reported as false.
            NLDebug.Log(e.Message);
            result = false;
        }
        return result;
    }

    /// <summary>
    /// ファイルの存在確認
    /// </summary>
    /// <param name="fileName"> ファイル名 </param>
    /// <returns> 存在するかどうか </returns>
    public static bool ExistsFile(string fileName) {
        // Checks only the persistentDataPath location; the path-based Read and Delete do their own
        // existence checks.
        return File.Exists(Path.Combine(Application.persistentDataPath, fileName));
    }

    #endregion

    #region 暗号

    /// <summary>
    /// テキストを暗号化
    /// </summary>
    /// <param name="text"> テキスト </param>
    /// <returns> 暗号 </returns>
    public static string Encrypt(string text) {
        // 暗号化のアルゴリズム
        RijndaelManaged rijndael = new RijndaelManaged();

        // パスワードから共有キーと初期化キーを作成
        byte[] key, iv;
        // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so this asks for 32 key
        // bytes and 16 IV bytes; mode and padding stay at their defaults, CBC with PKCS7.
        GenerateKeyFromPassword(Pass, rijndael.KeySize, out key, rijndael.BlockSize, out iv);

        // Key and IV must be set before CreateEncryptor, which captures them.
        rijndael.Key = key;
        rijndael.IV = iv;

        // 文字列をbyte型配列に変換する
        byte[] strBytes = Encoding.UTF8.GetBytes(text);

        // Both results are set inside the using block so that the transform is disposed only after
        // it has been used.
        byte[] cryptBytes = null;
        string cryptText = null;

        // 暗号化する
        using (ICryptoTransform encryptor = rijndael.CreateEncryptor()) {
            // TransformFinalBlock pads and encrypts the whole input in one call; PKCS7 always adds
            // padding, so 20 input bytes become 32 and an empty string still becomes 16.
            cryptBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            // Base64 lets the ciphertext be stored as text: 16 bytes become 24 characters and 32
            // become 44.
            cryptText = System.Convert.ToBase64String(cryptBytes);
        }

        return cryptText;
    }

    /// <summary>
    /// 暗号を復号化
    /// </summary>
    /// <param name="cryptText"> 暗号 </param>
    /// <returns> テキスト </returns>
    public static string Decrypt(string cryptText) {
        // 暗号化のアルゴリズム
        RijndaelManaged rijndael = new RijndaelManaged();

        // パスワードから共有キーと初期化キーを作成
        byte[] key, iv;
        // Must request the same key and block sizes as Encrypt; any other derivation gives a
        // different key and IV, and decryption then fails the padding check or returns garbage.
        GenerateKeyFromPassword(Pass, rijndael.KeySize, out key, rijndael.BlockSize, out iv);

        // Decrypt has no error handling of its own: FromBase64String and TransformFinalBlock throw
        // straight to the caller, and only Read catches them.
        rijndael.Key = key;
        rijndael.IV = iv;

        // 文字列をbyte型配列に変換する
        byte[] cryptBytes = Convert.FromBase64String(cryptText);

        string text = null;

        // 復号化する
        using (ICryptoTransform decryptor = rijndael.CreateDecryptor()) {
            // Throws CryptographicException when the padding check fails, as with data not
            // produced by Encrypt under the same key.
            byte[] textBytes = decryptor.TransformFinalBlock(cryptBytes, 0, cryptBytes.Length);
            // The plaintext bytes were produced from UTF-8 in Encrypt, so decoding with UTF-8
            // restores the original string.
            text = Encoding.UTF8.GetString(textBytes);
        }

        return text;
    }

    /// <summary>
    /// パスワードからサイズを指定して共有キー作成
    /// </summary>
    /// <param name="password"> 元となるパスワード </param>
    /// <param name="KeySize"> 生成キーサイズ </param>
    /// <param name="key"> 作られた共有キー </param>
    /// <param name="blockSize"> ブロックサイズ </param>
    /// <param name="iv"> 作られた初期化キー </param>
    private static void GenerateKeyFromPassword(string password, int KeySize, out byte[] key, int blockSize, out byte[] iv) {
        // ソルト
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("evsatra");
        // Rfc2898に対象側も同じ条件にして生成してもらう
        Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt, 1000);

        // byte型配列のキーにしたい長さを指定して取る
        key = deriveBytes.GetBytes(KeySize / 8);
        // Key and IV are consecutive slices of one PBKDF2 output stream, recomputed with 1000
        // iterations on every call. Swapping these two GetBytes calls, or changing the iteration
        // count, salt or password, changes both values and makes every previously encrypted file
        // unreadable.
        iv = deriveBytes.GetBytes(blockSize / 8);
    }

    #endregion

    #region 文字列

    /// <summary>
    /// Byte文字列取得
    /// </summary>
    /// <param name="size"> サイズ </param>
    /// <returns> 文字列(KB, MB, B) </returns>
    public static string GetByteString(int size) {
        // Thresholds are strict: exactly 1024 prints "1024B" and exactly 1048576 prints "1024KB".
        // Larger values are divided as float, are not rounded, and are formatted in the current
        // culture, so 1536 prints "1.5KB". Zero and negative sizes fall through to the bytes
        // branch.
        string result = string.Empty;
        if (size > (1024 * 1024)) {
            result = string.Format("{0}MB", (float)size / ((float)1024 * (float)1024));
        } else if (size > 1024) {
            result = string.Format("{0}KB", (float)size / (float)1024);
        } else {
            result = string.Format("{0}B", size);
        }

        return result;
    }

    /// <summary>
    /// カウントダウン文字列取得
    /// </summary>
    /// <param name="timeSpan"> 時間 </param>
    /// <returns> 文字列 </returns>
    public static string GetCountDownString(TimeSpan timeSpan) {
        // Shows the two largest units starting at the first nonzero one, truncated rather than
        // rounded: 1 day 3 h 20 min gives "1日 3時間", and 45 min 10 s gives "45分 10秒". A negative
        // span fails the positive checks and ends as "0秒" or as an empty string, depending on
        // whether its Seconds part is zero.
        string result = string.Empty;
        if (timeSpan.Days > 0) {
            result = string.Format("{0}日 {1}時間", timeSpan.Days, timeSpan.Hours);
        } else if (timeSpan.Hours > 0) {
            result = string.Format("{0}時間 {1}分", timeSpan.Hours, timeSpan.Minutes);
        } else if (timeSpan.Minutes > 0) {
            result = string.Format("{0}分 {1}秒", timeSpan.Minutes, timeSpan.Seconds);
        } else if (timeSpan.Seconds >= 0) {
            result = string.Format("{0}秒", timeSpan.Seconds);
        }

        return result;
    }

    /// <summary>
    /// 合成時間文字列取得
    /// </summary>
    /// <param name="totalSeconds"> 合計時間（秒） </param>
    /// <returns> 文字列 </returns>
    public static string GetBuildingTimeString(int totalSeconds) {
        // Only the single largest nonzero unit is printed, truncated and followed by a space. For
        // example, 3725 seconds gives "1時間 ", 90000 gives "1日 " and 0 gives "0秒 ". A negative
        // total gives "0秒 " or an empty string.
        System.TimeSpan timeSpan = new System.TimeSpan(0, 0, totalSeconds);

        StringBuilder stringBuilder = new StringBuilder();
        if (timeSpan.Days > 0) {
            stringBuilder.AppendFormat("{0}日 ", timeSpan.Days);
        } else if (timeSpan.Hours > 0) {
            stringBuilder.AppendFormat("{0}時間 ", timeSpan.Hours);
        } else if (timeSpan.Minutes > 0) {
            stringBuilder.AppendFormat("{0}分 ", timeSpan.Minutes);
        } else if (timeSpan.Seconds >= 0) {
            stringBuilder.AppendFormat("{0}秒 ", timeSpan.Seconds);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// 経過時間文字列取得
    /// </summary>
    /// <param name="totalMinutes"> 合計時間（分） </param>
    /// <returns> 文字列 </returns>
    public static string GetElapsedTimeString(int totalMinutes) {
        // Minutes are converted to a span, so 1500 becomes 1 day 1 hour before formatting.
        System.TimeSpan timeSpan = new System.TimeSpan(0, totalMinutes, 0);
        return GetElapsedTimeString(timeSpan);
    }

    /// <summary>
    /// 経過時間文字列取得
    /// </summary>
    /// <param name="timeSpan"> 経過時間 </param>
    /// <returns> 文字列 </returns>
    public static string GetElapsedTimeString(System.TimeSpan timeSpan) {
        // Prints only the largest nonzero unit as past time: 90 minutes gives "1時間前", 2 days 5
        // hours gives "2日前", and anything under a minute gives "0分前". A negative span whose
        // Minutes part is below zero returns an empty string.
        StringBuilder stringBuilder = new StringBuilder();
        if (timeSpan.Days > 0) {
            stringBuilder.AppendFormat("{0}日前", timeSpan.Days);
        } else if (timeSpan.Hours > 0) {
            stringBuilder.AppendFormat("{0}時間前", timeSpan.Hours);
        } else if (timeSpan.Minutes >= 0) {
            stringBuilder.AppendFormat("{0}分前", timeSpan.Minutes);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// 制限時間文字列取得
    /// </summary>
    /// <param name="totalMinutes"> 合計時間（分） </param>
    /// <returns> 文字列 </returns>
    public static string GetLimitTimeString(int totalMinutes) {
        // Uses the same single-unit truncation but phrased as time remaining: 1500 minutes gives
        // "あと 1日", 119 gives "あと 1時間", and 0 gives "あと 0分".
        System.TimeSpan timeSpan = new System.TimeSpan(0, totalMinutes, 0);

        StringBuilder stringBuilder = new StringBuilder();
        if (timeSpan.Days > 0) {
            stringBuilder.AppendFormat("あと {0}日", timeSpan.Days);
        } else if (timeSpan.Hours > 0) {
            stringBuilder.AppendFormat("あと {0}時間", timeSpan.Hours);
        } else if (timeSpan.Minutes >= 0) {
            stringBuilder.AppendFormat("あと {0}分", timeSpan.Minutes);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// 属性文字列取得
    /// </summary>
    /// <param name="attribute"> 属性 </param>
    /// <returns> 文字列 </returns>
    public static string GetAttributeString(int attribute) {
        // Any value outside 0 to 4 keeps the generic label assigned here.
        string attributeStr = "属性";
        switch (attribute) {
        case 0:
            attributeStr = "玄武";
            break;
        case 1:
            attributeStr = "白虎";
            break;
        case 2:
            attributeStr = "青龍";
            break;
        case 3:
            attributeStr = "朱雀";
            break;
        case 4:
            attributeStr = "麒麟";
            break;
        }

        return attributeStr;
    }

    /// <summary>
    /// 毒文字列取得
    /// </summary>
    /// <param name="poisonType"> 毒タイプ </param>
    /// <returns> 文字列 </returns>
    public static string GetPoisonString(PoisonTypes poisonType) {
        // Any PoisonTypes value without a case below yields an empty string.
        string poisonstr = string.Empty;

        switch (poisonType) {
        case PoisonTypes.Level1:
            poisonstr = "毒";
            break;
        case PoisonTypes.Level2:
            poisonstr = "猛毒";
            break;
        case PoisonTypes.Level3:
            poisonstr = "激毒";
            break;
        }

        return poisonstr;
    }

    /// <summary>
    /// ソート文字列取得
    /// </summary>
    /// <param name="sortType"> ソートタイプ </param>
    /// <returns> ソート文字列 </returns>
    public static string GetSortString(SortTypes sortType) {
        // Each label is a fixed heading, a line break, then the name of the sort key, so it shows
        // on two lines; types without a case give an empty string.
        string sortStr = string.Empty;

        switch (sortType) {
        case SortTypes.Attribute:
            sortStr = string.Format("表示順変更\n{0}", "属性");
            break;
        case SortTypes.Level:
            sortStr = string.Format("表示順変更\n{0}", "レベル");
            break;
        case SortTypes.Rare:
            sortStr = string.Format("表示順変更\n{0}", "レア");
            break;
        case SortTypes.Hp:
            sortStr = string.Format("表示順変更\n{0}", "体力");
            break;
        case SortTypes.Attack:
            sortStr = string.Format("表示順変更\n{0}", "攻撃力");
            break;
        case SortTypes.Heal:
            sortStr = string.Format("表示順変更\n{0}", "回復力");
            break;
        case SortTypes.Ambition:
            sortStr = string.Format("表示順変更\n{0}", "覇気");
            break;
        case SortTypes.Type:
            sortStr = string.Format("表示順変更\n{0}", "タイプ");
            break;
        case SortTypes.Number:
            sortStr = string.Format("表示順変更\n{0}", "取得順");
            break;
        }

        return sortStr;
    }

    /// <summary>
    /// 通信・API失敗時の文字列取得
    /// </summary>
    /// <param name="httpError"> 通信エラー </param>
    /// <param name="apiError"> API失敗 </param>
    /// <returns> 文字列 </returns>
    public static string GetErrorMessage(NLHTTPError httpError, APIErrorCode apiError) {
        // 通信エラー.
        if (httpError != NLHTTPError.ResultError) {
            // Every HTTP state other than ResultError, including None, is reported from the HTTP
            // side, and None there gives an empty string even when apiError is set; only
            // ResultError falls through to the API code.
            return GetHttpErrorMessage(httpError);
        }

        // API失敗.
        return GetAPIErrorMessage(apiError);
    }

    /// <summary>
    /// HTTPエラーメッセージ取得
    /// </summary>
    /// <param name="httpError"> HTTPエラーコード </param>
    /// <returns> エラーメッセージ </returns>
    public static string GetHttpErrorMessage(NLHTTPError httpError) {
        if (httpError == NLHTTPError.None) {
            return string.Empty;
        }

        // Every non-None HTTP error shares this text and is told apart only by the enum's integer
        // value shown as the code.
        return string.Format("\nエラーが発生しました。\nタイトル画面へ戻ります。\ncode:{0}", (int)httpError);
    }

    /// <summary>
    /// APIエラーメッセージ取得
    /// </summary>
    /// <param name="apiError"> APIエラーコード </param>
    /// <returns> エラーメッセージ </returns>
    public static string GetAPIErrorMessage(APIErrorCode apiError) {
        // None means there is no API failure to describe.
        if (apiError == APIErrorCode.None) {
            return string.Empty;
        }

        string errorMessage;

        switch (apiError) {
            // エラー
        case APIErrorCode.Another:
        case APIErrorCode.DB:
        case APIErrorCode.Parameter:
        case APIErrorCode.Hash:
        case APIErrorCode.Inconsistent:
        case APIErrorCode.ServiceEnd:
        case APIErrorCode.PHPError:
            // Server-side faults share one message that sends the player back to the title screen,
            // with the enum's integer value as the code.
            errorMessage = string.Format("\nエラーが発生しました。\nタイトル画面へ戻ります。\ncode:{0}", (int)apiError);
            break;
        // ログインに失敗しましたエラー
        case APIErrorCode.Login:
            // The login, maintenance and account messages carry no code, unlike the other
            // branches.
            errorMessage = "\nログインエラーが発生しました。\n";
            break;
        // メンテナンスエラー
        case APIErrorCode.Maintenance:
            errorMessage = "\nただいまメンテナンス中です。\nタイトル画面へ戻ります。";
            break;
        // アカウントエラー
        case APIErrorCode.Account:
            errorMessage = "\nご利用のアカウントは無効です。\nタイトル画面へ戻ります。";
            break;

        // ユーザ所持ガチャポイントが不足している
        case APIErrorCode.GachaPoint:
            // From here on the messages describe rejected player actions and do not mention
            // returning to the title screen; each ends with its integer code.
            errorMessage = string.Format("\nガチャを実行できませんでした。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.StaminaShortage:
            errorMessage = string.Format("\nスタミナが足りません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.MoneyShortage:
            errorMessage = string.Format("\n所持金が足りません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.DiaShortage:
            errorMessage = string.Format("\nダイヤが足りません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.StaminaMax:
            errorMessage = string.Format("\nスタミナはMAXです。\n回復の必要はありません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.InvalidPresentId:
            errorMessage = string.Format("\n無効なプレゼントです。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.ReceivePresent:
            errorMessage = string.Format("\n受取済のプレゼントです。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.EventQuestTimeout:
            errorMessage = string.Format("\nイベントは終了しているため、\nクエストを開始できません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.InvalidQuestId:
            errorMessage = string.Format("\nクエストを開始できません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.InvalidUnitUniqueId:
            errorMessage = string.Format("\nデータエラーが発生しました。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.GachaTimeout:
            errorMessage = string.Format("\n無効なガチャです。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.InvalidUser:
            errorMessage = string.Format("\n該当するプレイヤーがいません\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.AlreadyFriend:
            errorMessage = string.Format("\n既にフレンドになっています。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.PermitFriend:
            errorMessage = string.Format("\n既にフレンド承認されています。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.RejectFriend:
            errorMessage = string.Format("\nフレンド申請を取り消しました。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.OppCancelFriend:
            errorMessage = string.Format("\nフレンド承認に失敗しました。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.FrameMax:
            errorMessage = string.Format("\n既に最大まで拡張しています。\nこれ以上拡張できません。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.FriendFrameMax:
            errorMessage = string.Format("\nフレンド枠がいっぱいです。\ncode:{0}", (int)apiError);
            break;
        case APIErrorCode.OppFriendFrameMax:
            errorMessage = string.Format("\n相手のフレンド枠がいっぱいです。\ncode:{0}", (int)apiError);
            break;

        default:
            // Codes without a case, including enum members added later, get a generic message with
            // their code and no return to the title screen.
            errorMessage = string.Format("\nエラーが発生しました。\ncode:{0}", (int)apiError);
            break;
        }

        return errorMessage;
    }

    /// <summary>
    /// 禁止用語置換
    /// </summary>
    public static string ReplaceIllegalCharacters(string word) {
        // 何も無ければ処理しない
        if (string.IsNullOrEmpty(word)) {
            // Null and empty input are returned unchanged, so callers may receive null back.
            return word;
        }

        // ひらがな
        word = word.Replace("ちんこ", "***");
        // カタカナ
        word = word.Replace("チンコ", "***");
        // カタカナ（半角）
        word = word.Replace("ﾁﾝｺ", "***");

        // Each Replace is an exact, case-sensitive substring match applied in sequence, and each
        // term becomes a run of asterisks. Spellings with spaces or mixed scripts inside a term
        // are not matched.
        word = word.Replace("まんこ", "***");
        word = word.Replace("マンコ", "***");
        word = word.Replace("ﾏﾝｺ", "***");

        word = word.Replace("死ね", "**");
        word = word.Replace("殺す", "**");
        word = word.Replace("自殺", "**");

        word = word.Replace("れいぷ", "***");
        word = word.Replace("レイプ", "***");
        word = word.Replace("ﾚｲﾌﾟ", "***");

        word = word.Replace("ふぇらちお", "*****");
        word = word.Replace("フェラチオ", "*****");
        word = word.Replace("ﾌｪﾗﾁｵ", "*****");

        word = word.Replace("クンニ", "***");
        word = word.Replace("ｸﾝﾆ", "***");

        word = word.Replace("せっくす", "****");
        word = word.Replace("セックス", "****");
        word = word.Replace("ｾｯｸｽ", "****");

        word = word.Replace("くりとりす", "*****");
        word = word.Replace("クリトリス", "*****");
        word = word.Replace("ｸﾘﾄﾘｽ", "*****");


        // Logs the filtered text through Unity's Debug instead of NLDebug.
        Debug.Log(word);
        return word;
    }

    #endregion

    #region アセットバンドル

    /// <summary>
    /// プラットフォーム文字列取得
    /// </summary>
    /// <returns> プラットフォーム文字列 </returns>
    public static string GetPlatformName() {
        // Unlisted platforms, including the Unity editor, return null, so callers that build
        // bundle paths from this value must handle null.
        return GetPlatformForAssetBundles(Application.platform);
    }

    /// <summary>
    /// バージョンプラットフォーム文字列取得
    /// </summary>
    /// <returns> バージョンプラットフォーム文字列 </returns>
    public static string GetVersionPlatformName() {
        // Returns null on the same unlisted platforms as GetPlatformName.
        return GetVersionPlatformForAssetBundles(Application.platform);
    }

    /// <summary>
    /// プラットフォーム名文字列取得
    ///    iOS = 8,
    ///    Android = 11,
    ///    WebGLPlayer = 17,
    ///    OSXWebPlayer = 3,
    ///    WindowsWebPlayer = 5,
    ///    WindowsPlayer = 2,
    ///    OSXPlayer = 1,
    /// </summary>
    /// <param name="platform"> ランタイムプラットフォーム </param>
    /// <returns> プラットフォーム文字列 </returns>
    private static string GetPlatformForAssetBundles(RuntimePlatform platform) {
        // Both web player runtimes share one bundle folder.
        switch (platform) {
        case RuntimePlatform.Android:
            return "AndroidBundles";
        case RuntimePlatform.IPhonePlayer:
            return "iOSBundles";
        case RuntimePlatform.WebGLPlayer:
            return "WebGLBundles";
        case RuntimePlatform.OSXWebPlayer:
        case RuntimePlatform.WindowsWebPlayer:
            return "WebPlayerBundles";
        case RuntimePlatform.WindowsPlayer:
            return "WindowsBundles";
        case RuntimePlatform.OSXPlayer:
            return "OSXBundles";
        default:
            return null;
        }
    }

    /// <summary>
    /// プラットフォーム名文字列取得
    /// </summary>
    /// <param name="platform"> ランタイムプラットフォーム </param>
    /// <returns> プラットフォーム文字列 </returns>
    private static string GetVersionPlatformForAssetBundles(RuntimePlatform platform) {
        // Mirrors GetPlatformForAssetBundles case by case; a platform added to only one of them
        // would have a bundle folder but no version name, or the reverse.
        switch (platform) {
        case RuntimePlatform.Android:
            return "AndroidVersion";
        case RuntimePlatform.IPhonePlayer:
            return "iOSVersion";
        case RuntimePlatform.WebGLPlayer:
            return "WebGLVersion";
        case RuntimePlatform.OSXWebPlayer:
        case RuntimePlatform.WindowsWebPlayer:
            return "WebPlayerVersion";
        case RuntimePlatform.WindowsPlayer:
            return "WindowsVersion";
        case RuntimePlatform.OSXPlayer:
            return "OSXVersion";
        default:
            return null;
        }
    }

    #endregion

    #region 計算

    /// <summary>
    /// 四捨五入
    /// </summary>
    /// <param name="value"> 小数 </param>
    /// <returns> 四捨五入した整数 </returns>
    public static int Round(double value) {
        // 0.5足して切り落とす
        return Convert.ToInt32(Math.Floor(value + 0.5d));
    }

    /// <summary>
    /// レベルに対応する次のレベルに必要な経験値を返す
    /// </summary>
    /// <param name="level"> 対象のレベル </param>
    /// <param name="baseRatio"> 1Lvあたりのベース倍率 </param>
    /// <returns> 次のレベルに必要な経験値 </returns>
    public static int NextLevelTotalExp( int level, double baseRatio ) {
        // Example: level 10 with baseRatio 1 gives 10^2.8 ≈ 630.96, which Round raises to 631, and
        // level 0 gives 0. When the power exceeds the int range, Convert.ToInt32 throws
        // OverflowException and the result clamps to int.MaxValue. A negative level times
        // baseRatio makes Math.Pow return NaN, which Convert also rejects with OverflowException,
        // so it too returns int.MaxValue.
        int exp;
        try {
            // y = (x * 倍率) ^ 2.8
            double totalExp = Math.Pow( level * baseRatio, 2.8d );

            // 四捨五入した経験値を返す.
            exp = Utility.Round( totalExp );
        } catch ( OverflowException ) {
            // 入りきらなかった
            exp = int.MaxValue;
        }

        // Callers receive int.MaxValue instead of an exception when the result does not fit.
        return exp;
    }

    /// <summary>
    /// 成長値算出
    /// </summary>
    /// <param name="level"> レベル</param>
    /// <param name="valueRange"> 増加量 </param>
    /// <param name="maxLevel"> 最大レベル </param>
    /// <returns> 成長値 </returns>
    public static int AddtionalParameterValue(int level, int valueRange, int maxLevel) {
        // maxLevel - 1d forces floating-point division, so the integer valueRange is not
        // truncated. Example: valueRange 100, maxLevel 11 and level 6 give 100/10/11*5*2 ≈ 9.09,
        // which rounds to 9; level 11 gives ≈ 18.18, which rounds to 18. Level 1 gives 0, and a
        // maxLevel of 1 or less gives 0 instead of dividing by zero.
        int value;

        try {
            // y = 値の増分/最大レベル/最大レベル * (対象レベル - 初期値(基本1)) *  2
            double addValue = (maxLevel <= 1) ? 0d : valueRange / (maxLevel - 1d) / maxLevel * (level - 1d) * 2d;

            // Round adds 0.5 and floors, so halves go up (2.5 gives 3, -2.5 gives -2); a result
            // outside the int range clamps in the catch below.
            value = Round(addValue);
        } catch (OverflowException) {
            // int.MaxValueより大きい値になった場合
            value = int.MaxValue;
        }

        return value;
    }

    #endregion

    #endregion
}
