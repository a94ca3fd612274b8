/*
 * Converts the game state held in the GameData singleton to and from a flat list of 32-bit words.
 * It stores that list in two save slots, or passes it to and from FileIo as a byte array. A
 * DataSave copies GameData's values into its own fields when built or on readGameData, createSave
 * packs those fields in one fixed order, and setLoad unpacks a list in that same order before
 * intoGameData copies the result back. The list carries no lengths or field tags, so a load only
 * lines up when the item lists and flag arrays already in memory have the sizes they had at save
 * time. The PlayerPrefs helpers near the end use a separate format with one key per value.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Each value is held in its own m_ field between the read from GameData and the pack step. Changes
/// made to GameData after construction are only written by save or getTelvotroByte once
/// readGameData has refreshed these fields.
/// </summary>
public class DataSave {

    /// <summary>
    /// Set from GameData.getInstance() in the constructor. Every copy into and out of the m_ fields
    /// goes through this reference, so readGameData and a successful load throw
    /// NullReferenceException if it was null.
    /// </summary>
    private GameData gameData;
    /// <summary>
    /// Word buffer shared by the pack and unpack paths. createSave refills it from the start and
    /// setLoad consumes it from the front. save, getTelvotroByte and setLoad each set it back to
    /// null when done.
    /// </summary>
    private List<uint> saveDataArray;
    /// <summary>
    /// Scratch value holding a DateTime's Ticks, or a raw long, while it is split into two words or
    /// rebuilt from them.
    /// </summary>
    private long dateLong;

    /// <summary>
    /// Written as a 4-byte float, so it fills one word. init and readGameData set it to 10104,
    /// which a float holds exactly.
    /// </summary>
    private float m_version;
    private int m_money;
    private int m_growStep;
    private System.DateTime m_gameDate;
    private int m_feedType;
    private System.DateTime m_feedDate;
    private System.DateTime m_goneDate;
    private System.DateTime m_bornDate;
    /// <summary>
    /// A double is 8 bytes, so this takes two words in the buffer, as m_drugTime and m_keeyTime
    /// also do.
    /// </summary>
    private double m_deadTime;
    private int m_woodType;
    private System.DateTime m_woodDate;
    private int m_lightType;
    private int m_heatType;
    private int m_humiType;
    private int m_moldStep;
    private System.DateTime m_moldDate;
    private int m_drugType;
    private double m_drugTime;
    private int m_keepType;       // 保温庫種類
    private double m_keeyTime;    // 保温庫使用時間
    /// <summary>
    /// Holds GameDataNameko entries. Each one packs into nine words: five one-word values and two
    /// DateTime tick counts of two words each.
    /// </summary>
    private ArrayList m_namekoItems;
    /// <summary>
    /// Holds boxed float values, one word each. Any element of another type makes the (float)
    /// unboxing cast in convertMoldImtesIntoUint throw InvalidCastException.
    /// </summary>
    private ArrayList m_moldItems;
    /// <summary>
    /// The four flag arrays pack one word per element with no length prefix, so on load each
    /// array's current Length decides how many words it takes.
    /// </summary>
    private int[] m_gameFlg;
    private int[] m_bornFlg;
    private int[] m_itemFlg;
    private int[] m_cropFlg;
    private int m_isTelvotroRestored;
    private System.DateTime m_LastServerBackUp;
    /// <summary>
    /// These five are kept as raw longs, not DateTime. Each packs into two words after
    /// m_LastServerBackUp, at the very end of the layout.
    /// </summary>
    private long   m_telvotroDistgameDate  ;
    private long   m_telvotroDistfeedDate  ;
    private long   m_telvotroDistgoneDate  ;
    private long   m_telvotroDistbornDate  ;
    private long   m_telvotroDistmoldDate  ;







    // コンストラクタ
    public DataSave() {
        // If getInstance returns null, init is skipped, every field keeps its default and
        // saveDataArray stays null.
        gameData = GameData.getInstance();

        // gamedataの情報をDataSaveに保存
        if (gameData != null) {
            init();
        }

        return;
    }

    // セーブするデータをゲームデータから取得して保存
    private void init() {
        // Drops any earlier buffer before an empty list is made. createSave replaces it with its
        // own new list anyway.
        if (saveDataArray != null) {
            saveDataArray = null;
        }

        saveDataArray = new List<UInt32>();

        dateLong = 0;

        // The assignments below copy values. For the ArrayList and int[] fields they copy
        // references, so those fields point at whatever objects GameData hands back.
        m_version = 10104;
        m_money = gameData.money;
        m_growStep = gameData.growStep;
        m_gameDate = gameData.gameDate;
        m_feedType = gameData.feedType;
        m_feedDate = gameData.feedDate;
        m_goneDate = gameData.goneDate;
        m_bornDate = gameData.bornDate;
        m_deadTime = gameData.deadTime;
        m_woodType = gameData.woodType;
        m_woodDate = gameData.woodDate;
        m_lightType = gameData.lightType;
        m_heatType = gameData.heatType;
        m_humiType = gameData.humiType;
        m_moldStep = gameData.moldStep;
        m_moldDate = gameData.moldDate;
        m_drugType = gameData.drugType;
        m_drugTime = gameData.drugTime;
        m_keepType = gameData.keepType;
        m_keeyTime = gameData.keepTime;
        
        m_namekoItems = gameData.namekoItems;
        m_moldItems = gameData.moldItems;
        m_gameFlg = gameData.gameFlag;
        m_bornFlg = gameData.bornFlag;
        m_itemFlg = gameData.itemFlag;
        m_cropFlg = gameData.cropFlag;

        m_isTelvotroRestored = gameData.isTelvotroRestored;
        m_LastServerBackUp = gameData.lastServerBackUp;
        m_telvotroDistgameDate = gameData.telvotroDistgameDate ;
        m_telvotroDistfeedDate = gameData.telvotroDistfeedDate ;
        m_telvotroDistgoneDate = gameData.telvotroDistgoneDate ;
        m_telvotroDistbornDate = gameData.telvotroDistbornDate ;
        m_telvotroDistmoldDate = gameData.telvotroDistmoldDate ;

    }


    /// <summary>
    /// セーブ
    /// </summary>
    public void save() {


		// セーブデータを生成する
		createSave ();

        // 暗号化してセーブ
        if (FileIo.ext_save("SaveData1" , saveDataArray))
        {
        }
        
        // Both slots receive the same words, which gives load a second copy to fall back on when
        // the first cannot be read.
        if (FileIo.ext_save("SaveData2" , saveDataArray))
        {
        }
        // 念のためUnity上でのデータ保存API
        PlayerPrefs.Save();

        // セーブデータは削除
        saveDataArray = null;
    }

    /// <summary>
    /// Builds the same word layout as save, but returns it as bytes from FileIo.getTelvotroSaveData
    /// instead of writing a slot. setTelvotroLoadData is the reverse path, feeding such bytes back
    /// through setLoad.
    /// </summary>
    public byte[] getTelvotroByte()
    {
		// セーブデータを生成する
		createSave ();

        // Runs before the buffer is nulled, since the conversion reads saveDataArray.
        byte[] bytes = FileIo.getTelvotroSaveData(saveDataArray);

        // セーブデータは削除
        saveDataArray = null;
        return bytes;
    }

    /// <summary>
    ///  ゲームデータからセーブデータを生成
    /// </summary>
	void createSave ()
	{

        // The word order below is the file format, and setLoad reads the same fields in the same
        // order, so any field added, removed or moved here must be mirrored there. The fixed
        // header before the nameko items is 29 words: eleven one-word values and nine two-word
        // values (six dates and three doubles).
        byte[] byteTemp = null;

        // A fresh list on every call, so calling createSave twice does not append a second copy of
        // the data.
        saveDataArray = new List<UInt32>();


        

        // ゲームバージョン
        byteTemp = System.BitConverter.GetBytes (m_version);
        // BitConverter.GetBytes on a float gives 4 bytes, so this adds exactly one word.
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;


        // 金の保存
        byteTemp = System.BitConverter.GetBytes(m_money);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        // 成長段階の保存
        byteTemp = System.BitConverter.GetBytes(m_growStep);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        // ゲーム内時間を保存する処置
        dateLong = m_gameDate.Ticks;

        // An 8-byte long becomes two words, the first from bytes 0–3 and the second from bytes 4–7
        // of GetBytes' output.
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;


        // エサの種類を保存
        byteTemp = System.BitConverter.GetBytes(m_feedType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;


        dateLong = m_feedDate.Ticks;

        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        dateLong = m_goneDate.Ticks;

        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        dateLong = m_bornDate.Ticks;

        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;


        byteTemp = System.BitConverter.GetBytes(m_deadTime);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;


        byteTemp = System.BitConverter.GetBytes(m_woodType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        dateLong = m_woodDate.Ticks;

        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_lightType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_heatType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_humiType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_moldStep);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        dateLong = m_moldDate.Ticks;

        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_drugType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_drugTime);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_keepType);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        byteTemp = System.BitConverter.GetBytes(m_keeyTime);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;
        

        // The nameko and mold item lists follow the 29 header words, and neither writes its count.
        // For example, 3 nameko items add 27 words and 4 mold items add 4, and the reader must
        // already hold lists of those sizes.
        convertNamekoItemsIntoUint(m_namekoItems);

        convertMoldImtesIntoUint(m_moldItems);





        // The flag arrays follow, one word per element, in the order gameFlag, bornFlag, itemFlag,
        // cropFlag, which setLoad repeats.
        convertIntArrayIntoUint(m_gameFlg);

        convertIntArrayIntoUint(m_bornFlg);

        convertIntArrayIntoUint(m_itemFlg);

        convertIntArrayIntoUint(m_cropFlg);

        // The trailer is one int word, then the backup time's Ticks and five raw longs at two
        // words each, 13 words in all.
        byteTemp = System.BitConverter.GetBytes(m_isTelvotroRestored);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        dateLong = m_LastServerBackUp.Ticks;
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);
        byteTemp = null;

        // These values are already longs and are split as they are, with no DateTime conversion on
        // either side.
        dateLong = m_telvotroDistgameDate;
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);

        byteTemp = null;

        dateLong = m_telvotroDistfeedDate;
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);

        byteTemp = null;

        dateLong = m_telvotroDistgoneDate;
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);

        byteTemp = null;

        dateLong = m_telvotroDistbornDate;
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);

        byteTemp = null;

        dateLong = m_telvotroDistmoldDate;
        byteTemp = System.BitConverter.GetBytes(dateLong);
        convertSaveDataIntoUint(byteTemp);

        byteTemp = null;


    }


    /// <summary>
    /// ロード
    /// </summary>
    public void load() {

        // Tries the first slot and falls back to the second; ext_load clears the list, so the second
        // is checked on its own words. If both fail, the current game state is saved into both
        // slots, replacing whatever unreadable files are there.
        if (FileIo.ext_load("SaveData1" , saveDataArray))
        {
            // setLoad moves the words into the fields and GameData, then leaves saveDataArray
            // null.
            setLoad();

        }else if (FileIo.ext_load("SaveData2" , saveDataArray))
        {
            setLoad();

        }
        else
        {
            // 暗号化されて無いファイルはエラー
            save();
            saveDataArray = null;
        }

    }

    /// <summary>
    /// Returns false when FileIo cannot decode the bytes. The words go into a local list first, so
    /// a failed decode never replaces saveDataArray or touches game state.
    /// </summary>
    public bool setTelvotroLoadData(byte[] bytes)
    {
        List<UInt32> tempArray = new List<UInt32>();
        if (!FileIo.setTelvotroLoadData (bytes , tempArray))
        {
            return false;
        }
        
        saveDataArray = tempArray;
        // setLoad still expects the full layout. A decoded list with too few words makes the List
        // indexer throw ArgumentOutOfRangeException partway through, before intoGameData runs.
        setLoad();
        return true;
    }

    /// <summary>
    /// Reads every value from the front of saveDataArray and removes each word once used, so index
    /// 0 (and 1 for 8-byte values) points at the next unread field. The widths and order must match
    /// createSave exactly.
    /// </summary>
    void setLoad()
    {
        byte[] byteArray = null;
        byte[] subByteArray = null;
        byte[] buffer = null;

        // ゲームバージョン
        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_version = System.BitConverter.ToSingle(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        // 金の情報をゲッツ
        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_money = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        // 成長段階をゲット
        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_growStep = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        // 日付情報をゲッツ
        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        // Two-word values are rebuilt by joining the bytes of words 0 and 1 in the order written.
        // On a little-endian device, a tick count of 4294967298 (2^32 + 2) was stored as words 2
        // and 1, and joining their bytes gives 4294967298 again.
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_gameDate = new System.DateTime(dateLong);
        // RemoveRange(0, 2) drops both consumed words, so the next field starts at index 0.
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        // エサ種類ゲッツ
        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_feedType = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_feedDate = new System.DateTime(dateLong);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_goneDate = new System.DateTime(dateLong);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_bornDate = new System.DateTime(dateLong);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        // The same two-word join, read as a double instead of a long.
        m_deadTime = System.BitConverter.ToDouble(buffer, 0);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_woodType = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_woodDate = new System.DateTime(dateLong);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_lightType = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_heatType = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_humiType = System.BitConverter.ToInt32(byteArray, 0);
        byteArray = null;
        saveDataArray.RemoveAt(0);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_moldStep = System.BitConverter.ToInt32(byteArray, 0);
        byteArray = null;
        saveDataArray.RemoveAt(0);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_moldDate = new System.DateTime(dateLong);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_drugType = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_drugTime = System.BitConverter.ToDouble(buffer, 0);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_keepType = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_keeyTime = System.BitConverter.ToDouble(buffer, 0);
        saveDataArray.RemoveRange(0, 2);
        byteArray = null;
        subByteArray = null;

        // These four calls unpack into the collections already held. How many nameko items, mold
        // items and flag elements are read comes from their current sizes, not from the data.
        convertUintIntoNamekoItems();

        convertUintIntoMoldItems();

        convertUintIntoIntArray(m_gameFlg);

        convertUintIntoIntArray(m_bornFlg);

        convertUintIntoIntArray(m_itemFlg);

        convertUintIntoIntArray(m_cropFlg);

        // The 13-word trailer, read in the same order createSave wrote it.
        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        m_isTelvotroRestored = System.BitConverter.ToInt32(byteArray, 0);
        saveDataArray.RemoveAt(0);
        byteArray = null;

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        dateLong = System.BitConverter.ToInt64(buffer, 0);
        m_LastServerBackUp = new System.DateTime(dateLong);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_telvotroDistgameDate = System.BitConverter.ToInt64(buffer, 0);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_telvotroDistfeedDate = System.BitConverter.ToInt64(buffer, 0);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_telvotroDistgoneDate = System.BitConverter.ToInt64(buffer, 0);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_telvotroDistbornDate = System.BitConverter.ToInt64(buffer, 0);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        byteArray = System.BitConverter.GetBytes(saveDataArray[(0)]);
        subByteArray = System.BitConverter.GetBytes(saveDataArray[(1)]);
        buffer = mergeByteArray(byteArray, subByteArray);
        m_telvotroDistmoldDate = System.BitConverter.ToInt64(buffer, 0);
        byteArray = null;
        subByteArray = null;
        saveDataArray.RemoveRange(0, 2);

        // セーブデータは削除
        this.saveDataArray = null;

        // GameData's fields are only assigned here, after the whole layout has been read from the
        // buffer.
        intoGameData();
    }



    /// <summary>
    /// Copies every unpacked field back into GameData except m_version. It also logs the five raw
    /// long values through DebugUtil.
    /// </summary>
    private void intoGameData()
    {
        this.gameData.money = this.m_money;
        this.gameData.growStep = this.m_growStep;
        this.gameData.feedType = this.m_feedType;
        this.gameData.gameDate = this.m_gameDate;
        this.gameData.feedDate = this.m_feedDate;
        this.gameData.goneDate = this.m_goneDate;
        this.gameData.bornDate = this.m_bornDate;
        this.gameData.deadTime = this.m_deadTime;
        this.gameData.woodType = this.m_woodType;
        this.gameData.woodDate = this.m_woodDate;
        this.gameData.lightType = this.m_lightType;
        this.gameData.heatType = this.m_heatType;
        this.gameData.humiType = this.m_humiType;
        this.gameData.moldStep = this.m_moldStep;
        this.gameData.moldDate = this.m_moldDate;
        this.gameData.drugType = this.m_drugType;
        this.gameData.drugTime = this.m_drugTime;
        this.gameData.keepType = this.m_keepType;
        this.gameData.keepTime = this.m_keeyTime;
        // The list and array fields are handed back as references to the collections setLoad
        // filled in place.
        this.gameData.namekoItems = this.m_namekoItems;
        this.gameData.moldItems = this.m_moldItems;
        this.gameData.gameFlag = this.m_gameFlg;
        this.gameData.bornFlag = this.m_bornFlg;
        this.gameData.itemFlag = this.m_itemFlg;
        this.gameData.cropFlag = this.m_cropFlg;
        this.gameData.isTelvotroRestored = this.m_isTelvotroRestored;
        this.gameData.lastServerBackUp = this.m_LastServerBackUp;
        this.gameData.telvotroDistbornDate = this.m_telvotroDistbornDate ;
        DebugUtil.debugLog("!!!!!!!! m_telvotroDistbornDate" + this.m_telvotroDistbornDate , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX); 
        this.gameData.telvotroDistfeedDate = this.m_telvotroDistfeedDate ;
        DebugUtil.debugLog("!!!!!!!! m_telvotroDistfeedDate" + this.m_telvotroDistfeedDate , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX); 
        this.gameData.telvotroDistgameDate = this.m_telvotroDistgameDate ;
        DebugUtil.debugLog("!!!!!!!! m_telvotroDistgameDate" + this.m_telvotroDistgameDate , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX); 
        this.gameData.telvotroDistgoneDate = this.m_telvotroDistgoneDate ;
        DebugUtil.debugLog("!!!!!!!! m_telvotroDistgoneDate" + this.m_telvotroDistgoneDate , DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX); 
        this.gameData.telvotroDistmoldDate = this.m_telvotroDistmoldDate ;
        DebugUtil.debugLog("!!!!!!!! m_telvotroDistmoldDate" + this.m_telvotroDistmoldDate, DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX); 
    }
    
    
    
    byte[] mergeByteArray(byte[] byteArray, byte[] subByteArray)
    {
        byte[] mergeByteArray = new byte[byteArray.Length + subByteArray.Length];
        byteArray.CopyTo(mergeByteArray, 0);
        subByteArray.CopyTo(mergeByteArray, byteArray.Length);
        return mergeByteArray;
    }

    /// <summary>
    /// Appends Length / 4 words, read at offsets 0, 4, 8 and so on. Every caller in this class
    /// passes 4 or 8 bytes, giving one or two words.
    /// </summary>
    void convertSaveDataIntoUint(byte[] byteArray)
    {
        for (int i = 0; i < (byteArray.Length / 4); i++)
        {
            saveDataArray.Add(System.BitConverter.ToUInt32(byteArray, 4 * i));
        }
    }

    /// <summary>
    /// Writes each GameDataNameko as index, image, type, mode and effect, then the bornDate and
    /// deadDate tick counts. convertUintIntoNamekoItems reads the first five back as one int word
    /// each, giving 9 words per item; an empty list writes nothing.
    /// </summary>
    void convertNamekoItemsIntoUint(ArrayList namekoItems)
    {
        byte[] byteTemp = null;
        for (int i = 0; i < namekoItems.Count; i++)
        {
            GameDataNameko namekoItemData = (GameDataNameko)namekoItems[i];

            byteTemp = System.BitConverter.GetBytes (namekoItemData.index);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (namekoItemData.image);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (namekoItemData.type);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (namekoItemData.mode);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (namekoItemData.effect);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;

            // Uses the shared dateLong field as scratch, overwriting the value createSave left
            // there.
            dateLong = namekoItemData.bornDate.Ticks;
            byteTemp = System.BitConverter.GetBytes (dateLong);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;

            dateLong = namekoItemData.deadDate.Ticks;
            byteTemp = System.BitConverter.GetBytes (dateLong);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;
        }
    }

    /// <summary>
    /// Overwrites the fields of the GameDataNameko objects already in m_namekoItems rather than
    /// creating new ones. It takes 9 words per item, and the loop count is the list's current
    /// Count.
    /// </summary>
    void convertUintIntoNamekoItems()
    {
        byte[] byteTemp =  null;
        byte[] subByteTemp = null;
        byte[] buffer  = null;

        int count = m_namekoItems.Count;
        for (int i = 0; i < count; i++)
        {
            GameDataNameko namekoItemData = (GameDataNameko)m_namekoItems[i];

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            namekoItemData.index = System.BitConverter.ToInt32(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            namekoItemData.image = System.BitConverter.ToInt32(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            namekoItemData.type = System.BitConverter.ToInt32(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            namekoItemData.mode = System.BitConverter.ToInt32(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            namekoItemData.effect = System.BitConverter.ToInt32(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            subByteTemp = System.BitConverter.GetBytes (saveDataArray[(1)]);
            buffer = mergeByteArray (byteTemp, subByteTemp);
            dateLong = System.BitConverter.ToInt64(buffer, 0);
            namekoItemData.bornDate = new System.DateTime(dateLong);
            byteTemp = null;
            subByteTemp = null;
            saveDataArray.RemoveRange(0, 2);

            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            subByteTemp = System.BitConverter.GetBytes (saveDataArray[(1)]);
            buffer = mergeByteArray (byteTemp, subByteTemp);
            dateLong = System.BitConverter.ToInt64(buffer, 0);
            namekoItemData.deadDate = new System.DateTime(dateLong);
            byteTemp = null;
            subByteTemp = null;
            saveDataArray.RemoveRange(0, 2);
        }

    }

    /// <summary>
    /// Replaces each element of m_moldItems with a float read from one word, boxed as float so
    /// convertMoldImtesIntoUint can unbox it again. The count comes from the list as it stands.
    /// </summary>
    void convertUintIntoMoldItems()
    {
        byte[] byteTemp = null;

        int count = m_moldItems.Count;
        for (int i = 0; i < count; i++)
        {
            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            m_moldItems[i] = System.BitConverter.ToSingle(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

        }

    }

    /// <summary>
    /// Unboxes each element as float and writes its 4 bytes as one word. Nothing records how many
    /// were written.
    /// </summary>
    void convertMoldImtesIntoUint(ArrayList moldItems)
    {
        byte[] byteTemp = null;

        int count = moldItems.Count;
        for (int i = 0; i < count; i++)
        {
            float data = (float)moldItems[i];

            byteTemp = System.BitConverter.GetBytes(data);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;
        }

    }


    /// <summary>
    /// Overwrites arrayData element by element, one word each, so the array keeps its length and
    /// stays the same object. An array of length 10 consumes exactly 10 words.
    /// </summary>
    void convertUintIntoIntArray(int[] arrayData)
    {
        byte[] byteTemp = null;

        int length = arrayData.Length;
        for (int i = 0; i < length; i++)
        {
            byteTemp = System.BitConverter.GetBytes (saveDataArray[(0)]);
            arrayData[i] = System.BitConverter.ToInt32(byteTemp, 0);
            saveDataArray.RemoveAt(0);
            byteTemp = null;

        }
    }

    /// <summary>
    /// Writes every element as one word. A zero-length array writes nothing and takes nothing on
    /// load.
    /// </summary>
    void convertIntArrayIntoUint(int[] arrayData)
    {
        byte[] byteTemp = null;


        int length = arrayData.Length;
        for (int i = 0; i < length; i++)
        {
            byteTemp = System.BitConverter.GetBytes(arrayData[i]);
            convertSaveDataIntoUint(byteTemp);
            byteTemp = null;
        }
    }

    /// <summary>
    /// Stores the length under tagName and each element under tagName[i]. For example, tag "flags"
    /// with 3 elements writes keys flags, flags[0], flags[1] and flags[2].
    /// </summary>
    void saveIntArray(string tagName , int[] arrayData ) {
        // When an older array exists, its element keys are deleted first using the stored length.
        // Shrinking from 5 to 3 elements therefore removes flags[3] and flags[4] instead of
        // leaving them behind.
        if(PlayerPrefs.HasKey(tagName)) {
            int oldDataLength = PlayerPrefs.GetInt(tagName);
            for (int i = 0; i < oldDataLength; i++) {
                PlayerPrefs.DeleteKey(tagName + "[" + i + "]");
            }
            PlayerPrefs.DeleteKey(tagName);
            PlayerPrefs.SetInt(tagName , arrayData.Length);
            for (int i = 0; i < arrayData.Length; i++) {
                PlayerPrefs.SetInt (tagName+"["+i+"]"  , arrayData[i]);
            }
        }else {
            PlayerPrefs.SetInt(tagName , arrayData.Length);
            for (int i = 0; i < arrayData.Length; i++) {
                PlayerPrefs.SetInt (tagName+"["+i+"]"  , arrayData[i]);
            }
        }
    }

    /// <summary>
    /// Returns null when tagName was never written, and otherwise an array of the stored length.
    /// Missing element keys read as 0, the default of PlayerPrefs.GetInt.
    /// </summary>
    int[] loadIntArray(string tagName) {
        if(PlayerPrefs.HasKey(tagName)) {
            int arrayLength = PlayerPrefs.GetInt (tagName);
            int[] loadArray = new int[arrayLength];
            for (int i = 0; i < arrayLength; i ++) {
                loadArray[i] = PlayerPrefs.GetInt(tagName+"["+i+"]");
            }
            return loadArray;
        }

        return null;
    }

    /// <summary>
    /// Stores the tag name as a string under tagName itself, which loadTime uses as both the
    /// presence marker and the key prefix. One int follows per date component, so milliseconds and
    /// smaller are not kept.
    /// </summary>
    void saveTime(string tagName , System.DateTime dataTime) {
        PlayerPrefs.SetString (tagName , tagName);
        PlayerPrefs.SetInt (tagName+"Year", dataTime.Year);
        PlayerPrefs.SetInt (tagName+"Month", dataTime.Month);
        PlayerPrefs.SetInt (tagName+"Day", dataTime.Day);
        PlayerPrefs.SetInt (tagName+"Hour", dataTime.Hour);
        PlayerPrefs.SetInt (tagName+"Minute", dataTime.Minute);
        PlayerPrefs.SetInt (tagName+"Second", dataTime.Second);
    }

    /// <summary>
    /// Returns DateTime.Now when tagName is absent, otherwise rebuilds the date from six ints. A
    /// value saved at 12:30:45.700 comes back as 12:30:45.000. A missing Month or Day key reads as
    /// 0, which makes the DateTime constructor throw ArgumentOutOfRangeException.
    /// </summary>
    System.DateTime loadTime(string tagName) {
        if (PlayerPrefs.HasKey(tagName)) {
            string timeString = PlayerPrefs.GetString(tagName);
            int year    = PlayerPrefs.GetInt(timeString+"Year");
            int month   = PlayerPrefs.GetInt(timeString+"Month");
            int day     = PlayerPrefs.GetInt(timeString+"Day");
            int hour    = PlayerPrefs.GetInt(timeString+"Hour");
            int minute  = PlayerPrefs.GetInt(timeString+"Minute");
            int second  = PlayerPrefs.GetInt(timeString+"Second");
            System.DateTime loadTime = new System.DateTime (year, month, day, hour, minute, second);
            return loadTime;
        }
        return System.DateTime.Now;
    }

    /// <summary>
    /// The same delete-then-write scheme as saveIntArray, but each element is unboxed as float and
    /// stored with SetFloat.
    /// </summary>
    void saveMoldItems(string tagName , ArrayList moldItems) {
        if (PlayerPrefs.HasKey(tagName)) {
            int oldDataLength = PlayerPrefs.GetInt(tagName);
            for (int i = 0; i < oldDataLength; i++) {
                PlayerPrefs.DeleteKey (tagName+"["+i+"]");
            }
            PlayerPrefs.DeleteKey(tagName);
            PlayerPrefs.SetInt(tagName , moldItems.Count);
            for (int i = 0; i < moldItems.Count; i++) {
                float moldData = (float)moldItems[i];
                PlayerPrefs.SetFloat (tagName+"["+i+"]" , moldData);
            }
        }else {
            PlayerPrefs.SetInt (tagName , moldItems.Count);
            for (int i = 0; i < moldItems.Count; i++) {
                float moldData = (float)moldItems[i];
                PlayerPrefs.SetFloat(tagName+"["+i+"]" , moldData);
            }
        }
    }

    /// <summary>
    /// Never returns null: with no tagName key the result is an empty list.
    /// </summary>
    ArrayList loadMoldItems(string tagName) {
        ArrayList loadArray= new ArrayList();

        if (PlayerPrefs.HasKey(tagName)) {
            int arrayLength = PlayerPrefs.GetInt (tagName);
            for (int i = 0; i < arrayLength; i++) {
                float setData = PlayerPrefs.GetFloat(tagName+"["+i+"]");
                loadArray.Add(setData);
            }
        }
        return loadArray;
    }

    /// <summary>
    /// Only the count is stored under tagName; the per-item keys start with nameko[i] whatever
    /// tagName is. Index, image, type and mode are stored as ints, and both dates go through
    /// saveTime.
    /// </summary>
    void saveNamekoItems(string tagName , ArrayList namekoItems) {
        PlayerPrefs.SetInt(tagName , namekoItems.Count);
        for (int i = 0; i < namekoItems.Count; i ++) {
            GameDataNameko namekoItemData = (GameDataNameko)namekoItems[i];
            PlayerPrefs.SetInt ("nameko["+i+"]:index" , namekoItemData.index);
            PlayerPrefs.SetInt ("nameko["+i+"]:image" , namekoItemData.image);
            PlayerPrefs.SetInt ("nameko["+i+"]:type" , namekoItemData.type);
            PlayerPrefs.SetInt ("nameko["+i+"]:mode" , namekoItemData.mode);
            saveTime ("nameko["+i+"]bornDate" , namekoItemData.bornDate);
            saveTime ("nameko["+i+"]deadDate" , namekoItemData.deadDate);
        }
    }

    /// <summary>
    /// Fills the GameDataNameko objects already in namekoItems, up to the stored count, and returns
    /// the same list. The list must hold at least that many items, or the ArrayList indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    ArrayList loadNamekoItems(string tagName , ArrayList namekoItems) {
        if (PlayerPrefs.HasKey(tagName)) {
            int arrayLength = PlayerPrefs.GetInt (tagName);
            for (int i = 0; i < arrayLength; i++) {
                GameDataNameko namekoItem = (GameDataNameko)namekoItems[i];
                namekoItem.index = PlayerPrefs.GetInt ("nameko["+i+"]:index");
                namekoItem.image = PlayerPrefs.GetInt ("nameko["+i+"]:image");
                namekoItem.type = PlayerPrefs.GetInt ("nameko["+i+"]:type");
                namekoItem.mode = PlayerPrefs.GetInt ("nameko["+i+"]:mode");
                namekoItem.bornDate = loadTime ("nameko["+i+"]bornDate");
                namekoItem.deadDate = loadTime ("nameko["+i+"]deadDate");
            }
        }
        return namekoItems;
    }

    /// <summary>
    /// Refreshes every field init() copies, so a save after this writes the current game state.
    /// </summary>
    public void readGameData() {

        // Unlike init, this leaves saveDataArray and dateLong as they are.
        m_version = 10104;
        m_money = gameData.money;
        m_growStep = gameData.growStep;
        m_gameDate = gameData.gameDate;
        m_feedType = gameData.feedType;
        m_feedDate = gameData.feedDate;
        m_goneDate = gameData.goneDate;
        m_bornDate = gameData.bornDate;
        m_deadTime = gameData.deadTime;
        m_woodType = gameData.woodType;
        m_woodDate = gameData.woodDate;
        m_lightType = gameData.lightType;
        m_heatType = gameData.heatType;
        m_humiType = gameData.humiType;
        m_moldStep = gameData.moldStep;
        m_moldDate = gameData.moldDate;
        m_drugType = gameData.drugType;
        m_drugTime = gameData.drugTime;
        m_keepType = gameData.keepType;
        m_keeyTime = gameData.keepTime;
        m_namekoItems = gameData.namekoItems;
        m_moldItems = gameData.moldItems;
        m_gameFlg = gameData.gameFlag;
        m_bornFlg = gameData.bornFlag;
        m_itemFlg = gameData.itemFlag;
        m_cropFlg = gameData.cropFlag;
        m_isTelvotroRestored = gameData.isTelvotroRestored;
        m_LastServerBackUp = gameData.lastServerBackUp;
        m_telvotroDistgameDate = gameData.telvotroDistgameDate ;
        m_telvotroDistfeedDate = gameData.telvotroDistfeedDate ;
        m_telvotroDistgoneDate = gameData.telvotroDistgoneDate ;
        m_telvotroDistbornDate = gameData.telvotroDistbornDate ;
        m_telvotroDistmoldDate = gameData.telvotroDistmoldDate ;

    }

    /// <summary>
    /// Checks only for a "version" key in PlayerPrefs and does not look at the SaveData1 or
    /// SaveData2 slots.
    /// </summary>
    public bool isSeved() {
        if (PlayerPrefs.HasKey("version")) {
            return true;
        }else {
            return false;
        }
    }

    /// <summary>
    /// namekoItemのロードを行う
    /// </summary>
    /// <param name="tagName">Tag name.</param>
    /// <param name="namekoItems">Nameko items.</param>

    void namekoDumperLoad(string tagName  , ArrayList namekoItems) {
        // There is no HasKey check here, so a missing tagName reads as 0 and the loop does
        // nothing. Otherwise it fills the existing items the same way loadNamekoItems does.
        int arrayLength = PlayerPrefs.GetInt (tagName);
        for (int i = 0; i < arrayLength; i++) {
            GameDataNameko namekoItem = (GameDataNameko)namekoItems[i];
            namekoItem.index = PlayerPrefs.GetInt ("nameko["+i+"]:index");
            namekoItem.image = PlayerPrefs.GetInt ("nameko["+i+"]:image");
            namekoItem.type = PlayerPrefs.GetInt ("nameko["+i+"]:type");
            namekoItem.mode = PlayerPrefs.GetInt ("nameko["+i+"]:mode");
            namekoItem.bornDate = loadTime ("nameko["+i+"]bornDate");
            namekoItem.deadDate = loadTime ("nameko["+i+"]deadDate");
        }
    }
}
