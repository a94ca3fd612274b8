/*
 * Stores lists of uint values in one of three places: as comma-separated strings in PlayerPrefs,
 * as binary files under Application.persistentDataPath, or as a byte array returned to the caller.
 * The checked formats (ext_save/ext_load, ext_save_b/ext_load_b,
 * getTelvotroSaveData/setTelvotroLoadData) put an eight-word header before the values: four words
 * built from the magic string, the wrapping sum, the CRC-32, a zero word and a count word. In the
 * binary-file format the count word is zero. Each checked loader rebuilds the sum and CRC from
 * what it read and compares them with the header. save/load and save2/load2 write bare values with
 * no header and no check, so each save must be paired with its own load.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/**
 * DBの代わりに、ローカルにファイルとしてデータを保存する為のクラス
 */
public static class FileIo {

    /// <summary>
    /// 処理を続行するかどうかの判断で状態を管理するために使う暗号文字列
    /// </summary>
    public const string GAME_DATA_SAVE_MAGIC_NUMBER = "funghigardeningk";

    // The default polynomial
    public const UInt32 DEFAULT_POLYNOMIAL = 0xEDB88320;
    // The default seed
    public const UInt32 DEFAULT_SEED = 0xFFFFFFFF;

    /// <summary>
    /// データをPlayerPrefsに保存する処理 ヘッダ(_h)とデータ(_d)を書き込む
    /// </summary>
    public static bool ext_save(string fileName,List<uint> Lists){
        bool isLoop = true; //処理が正常かどうか
        // Keys are fileName plus "_h" for the header string and "_d" for the values; exists looks
        // only at the "_h" key.
        string file_name_header = fileName + "_h";
        string file_name_data = fileName + "_d";

        //次の値は sum と crc32 を除いて固定  が 
        uint[] header = new uint[8];
        // Encoding.Unicode is UTF-16 little-endian with two bytes per char, so the 16-char string
        // gives 32 bytes, and indices i*8+0, 2, 4 and 6 pick the low bytes of chars 4i to 4i+3.
        // For example, i=1 reads bytes 8, 10, 12 and 14, with char 4 in the lowest byte of the
        // word.
        byte[] a_byte = System.Text.Encoding.Unicode.GetBytes(GAME_DATA_SAVE_MAGIC_NUMBER);
        for(int i=0;i<4;i++){ //4bytes? char *それ以下のリストの元は先見
            header[i] =    (uint)a_byte[i*8+0] + ((uint)a_byte[i*8+2]<<8) + ((uint)a_byte[i*8+4]<<16) + ((uint)a_byte[i*8+6]<<24);//4byte
        }
        // header[4] and header[5] are the words that depend on the values, and ext_load recomputes
        // both from what it parses.
        header[4] = FileIo.sumWithData(Lists);
        header[5] = FileIo.crc32(Lists);
        header[6] = 0;
        header[7] = (uint)Lists.Count;

        // Only EndOfStreamException and FileNotFoundException are caught and turned into false;
        // other exceptions pass to the caller.
        try{
            //--- セーブファイル作成処理

            //■ヘッダ領域のセーブ処理
            string strString = null;
            //書き込むテキストの準備
            int i = 0;
            int li = 0;
            strString = string.Empty;
            // Each header word is written in decimal followed by a comma, and the trailing comma
            // is trimmed, so Split at load time gives exactly eight fields.
            for(i=0,li=header.Length;i<li;i++){
                strString = strString+header[i].ToString()+",";
            }
            strString = strString.TrimEnd(new char[]{','});

            //プレイヤープリファレンスで書き込むテキストをセット
            PlayerPrefs.SetString(file_name_header,strString);


            //■Listデータ情報管理領域のセーブ処理
            //書き込むテキストの準備
            strString = string.Empty;
            // With an empty list the data string is empty; ext_load still accepts it because it
            // reads header[7] = 0 values and tests only HasKey for the data key.
            for(i=0,li=Lists.Count;i<li;i++){
                strString = strString+Lists[i].ToString()+",";
            }
            strString = strString.TrimEnd(new char[]{','});

            //プレイヤープリファレンスで書き込むテキストをセット
            PlayerPrefs.SetString(file_name_data,strString);

        }catch(EndOfStreamException){
            isLoop = false;
        }catch(FileNotFoundException){
            isLoop = false;
        }
        return isLoop;
    }


    /// <summary>
    /// BGS用
    /// </summary>
    public static Byte[] getTelvotroSaveData(List<uint> Lists){
        //ヘッダを生成
        uint[] header = new uint[8];
        byte[] a_byte = System.Text.Encoding.Unicode.GetBytes(GAME_DATA_SAVE_MAGIC_NUMBER);
        for(int i=0;i<4;i++){ //4bytes? char *それ以下のリストの元は先見
            header[i] =    (uint)a_byte[i*8+0] + ((uint)a_byte[i*8+2]<<8) + ((uint)a_byte[i*8+4]<<16) + ((uint)a_byte[i*8+6]<<24);//4byte
        }
        // The header matches the one ext_save builds, so setTelvotroLoadData can check it with the same
        // rules.
        header[4] = FileIo.sumWithData(Lists);
        header[5] = FileIo.crc32(Lists);
        header[6] = 0;
        header[7] = (uint)Lists.Count;

        // Each uint is laid out as BitConverter.GetBytes gives it, in machine byte order, header
        // first and then values, so the array is 32 + 4*Count bytes long; three values give 44
        // bytes.
        System.Collections.ArrayList wkTelvotroSaveInfoData = new System.Collections.ArrayList ();
        foreach (uint data in header) {
            byte[] arrData = System.BitConverter.GetBytes (data);
            wkTelvotroSaveInfoData.AddRange(arrData);
        }

        foreach (uint data in Lists) {
            byte[] arrData = System.BitConverter.GetBytes (data);
            wkTelvotroSaveInfoData.AddRange(arrData);
        }

        // The ArrayList holds the bytes as objects, and ToArray(typeof(Byte)) copies them into a
        // typed byte array.
        return (Byte[])wkTelvotroSaveInfoData.ToArray (typeof(Byte));;
    }


    /// <summary>
    /// データをPlayerPrefsから読み込む処理 ヘッダ(_h)とデータ(_d)を読み込む
    /// </summary>
    public static bool ext_load(string fileName,List<uint> Lists){
		bool isLoop = true; //処理がつつがなく終わるかどうかの判断

        string file_name_header = fileName + "_h";
        string file_name_data = fileName + "_d";

        // The caller's list is cleared first, so the sum and CRC checks cover only this slot's
        // values even when an earlier slot failed.
        Lists.Clear();
        uint[] header = new uint[8];
        byte[] a_byte = System.Text.Encoding.Unicode.GetBytes(GAME_DATA_SAVE_MAGIC_NUMBER);

        // wkExecPoint records which stage was running, so the FileLoadException log names the
        // header or the data stage.
        string wkExecPoint = string.Empty;
		try{
            //--- セーブファイル読み込み処理

            string strString = null;
            string[] strStringArr = null;

			//■ヘッダ領域のロード処理
            wkExecPoint = "load header.";
            // A missing or empty header key is turned into FileLoadException, so the method
            // returns false without parsing anything.
            strString = PlayerPrefs.GetString(file_name_header,string.Empty);
            if( string.Empty == strString )
            {
                throw new System.IO.FileLoadException();
            }
            strStringArr = strString.Split(new char[]{','});
            //int遷移
            int i = 0;
            int li = 0;
            for(i=0,li=header.Length;i<li;i++){
                // Only the first eight fields are parsed and extra fields are ignored; a field
                // that uint.Parse rejects throws an exception that these catch blocks do not
                // handle.
                header[i]= uint.Parse(strStringArr[i]);
            }


            //■Listデータ情報管理領域のロード処理
            wkExecPoint = "load data.";
            strString = PlayerPrefs.GetString(file_name_data,string.Empty);
            // The data key is tested with HasKey rather than for emptiness, because an empty
            // string is a valid save of an empty list.
            if( !PlayerPrefs.HasKey(file_name_data) )
            {
                throw new System.IO.FileLoadException();
            }
            strStringArr = strString.Split(new char[]{','});
            //int遷移
            li = (int)header[7];
            for(i=0;i<li;i++){
                Lists.Add(uint.Parse(strStringArr[i]));
            }

		}catch(System.IO.FileLoadException){
            // Only this catch writes a log entry; the other two return false silently.
            DebugUtil.debugLog ("Load Error... execPoint="+wkExecPoint,DebugUtil.ENUM_UPDATE_LOG_TYPE.ULT_MODE_MAX);
            isLoop = false;
		}catch(EndOfStreamException){
            isLoop = false;
		}catch(FileNotFoundException){
            isLoop = false;
		}

		//読み込んだデータに誤りが無いかどうかのチェック
		if (isLoop) {
			// Magic, sum and CRC are compared only after parsing finished, and any mismatch makes
			// the result false, but Lists keeps the parsed values either way.
			uint dataSum = FileIo.sumWithData (Lists);
			uint crc32 = FileIo.crc32 (Lists);
			for (int i = 0, li = 4; i < li; i++) {
                // Each magic word is rebuilt from the constant exactly as ext_save built it, then
                // compared with the stored word.
                uint header_wk = a_byte[i*8+0] + ((uint)a_byte[i*8+2]<<8) + ((uint)a_byte[i*8+4]<<16) + ((uint)a_byte[i*8+6]<<24);//4byte
				//マジックナンバー比較
				if (header_wk != header[i]) isLoop = false;
			}
			//ヘッダの情報と比較
			if (dataSum != header[4] || crc32 != header[5]) isLoop = false;
		}
        return isLoop;
    }

    /// <summary>
    /// BGSから受け取ったバイト列からデータを読み込む処理
    /// </summary>
    public static bool setTelvotroLoadData(Byte[] bytes,List<uint> lists)
    {
        uint[] header = new uint[8];
        byte[] a_byte = System.Text.Encoding.Unicode.GetBytes(GAME_DATA_SAVE_MAGIC_NUMBER);

        //全部がByte型で渡ってくるので、前から4byte切り出す処理を書く
        for (int i = 0; i < 8; i++) {
            // Word i needs the buffer to reach byte i*4+3, so a buffer shorter than 32 bytes
            // returns false before any value is added.
            if (bytes.Length <= i*4+3) {
                return false;
            }
            header [i] = getBytesToUint (bytes, i*4);
        }

        //とれたlistの長さを調べて、listにデータを格納しておく
        uint rawSize_ = header[7];
        //rawSizeは32個目から処理されるので、32個目から最後まで残っているのはBGSからのデータ。
        int startByte = 1*4*8;
        // header[7] sets how many values to read. Reading stops with false once a word would run
        // past the end of the buffer.
        for (int i = 0; i < rawSize_; i++) {
            if (bytes.Length <= startByte+(i*4)+3) {
                return false;
            }
            lists.Add (getBytesToUint (bytes, startByte+(i*4))); 
        }

        //変数を準備する
        uint dataSum_ = FileIo.sumWithData (lists);
        uint crc32_ = FileIo.crc32 (lists);
        // Returns false at the first magic word that differs, before the sum and CRC are compared.
        for (int i = 0; i < 4; i++) {
            uint wkHeader = a_byte [i * 8 + 0] + ((uint)a_byte [i * 8 + 2] << 8) + ((uint)a_byte [i * 8 + 4] << 16) + ((uint)a_byte [i * 8 + 6] << 24);//4byte

            //もし上記の処理で切り出したヘッダと、予め宣言したヘッダが異なれば、
            //データが壊れているor仕様違反なので falsを返す
            if (wkHeader != header [i]) {
                return false;
            }
        }
        if (dataSum_ != header [4] || crc32_ != header [5]) {
            //エラー処理
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads 4 bytes from startPos in BitConverter's machine byte order, the reverse of GetBytes in
    /// getTelvotroSaveData. The caller must ensure startPos+3 is inside the array.
    /// </summary>
    private static uint getBytesToUint(Byte[] bytes,int startPos)
    {
        byte[] wkBytes = new byte[4];
        int cPos = startPos;
        for (int j = 0; j < 4; j++) {
            wkBytes [j] = bytes [cPos];
            ++cPos;
        }
        return BitConverter.ToUInt32(wkBytes,0);
    }

    /// <summary>
    /// ファイルが存在するかどうかをチェック
    /// </summary>
    /// <returns>存在すればtrue</returns>
    /// <param name="fileName">チェックしたいファイル名が入ったstring</param>
    public static bool exists(string fileName){
        //ヘッダのキーがあれば存在とみなす
        return PlayerPrefs.HasKey(fileName+"_h");
    }

    /// <summary>
    /// データをファイルに保存（あまり大きいデータは指定しない）
    /// </summary>
    /// <returns><c>true</c>, if b was saved, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="Lists">Lists.</param>
    public static bool ext_save_b(string fileName,List<uint> Lists){
        bool isLoop = true; //処理が正常かどうか

        BinaryWriter bw = null;

		// The path is persistentDataPath, then "/", then the name; exists_b checks the same path.
		string path = Application.persistentDataPath + "/" + fileName;

		//次の値は sum と crc32 を除いて固定  が 
		uint[] header = new uint[8];
		byte[] a_byte = System.Text.Encoding.Unicode.GetBytes(GAME_DATA_SAVE_MAGIC_NUMBER);
		for(int i=0;i<4;i++){ //4bytes? char *それ以下のリストの元は先見
			header[i] =	(uint)a_byte[i*8+0] + ((uint)a_byte[i*8+2]<<8) + ((uint)a_byte[i*8+4]<<16) + ((uint)a_byte[i*8+6]<<24);//4byte
		}
		header[4] = FileIo.sumWithData(Lists);
		header[5] = FileIo.crc32(Lists);
		header[6] = 0;
		// Here the count word is 0, unlike ext_save; ext_load_b never reads it and instead reads
		// values until the stream ends.
		header[7] = 0;

        try{

			// FileMode.Create replaces any existing file, and the finally block closes the writer
			// and its stream whether or not writing failed.
			bw = new BinaryWriter(File.Open(path,FileMode.Create));
            //--- ファイル作成処理
            try{
				for(int i=0;i<8;i++){
					// Casting to int keeps all 32 bits, and BinaryWriter writes them as four
					// little-endian bytes, so (uint)ReadInt32 gives back the same value;
					// 0xFFFFFFFF is written as -1 and read back as 0xFFFFFFFF.
					bw.Write((int)header[i]);
				}
                for(int i=0,li=Lists.Count;i<li;i++){
                    bw.Write((int)Lists[i]);
                }
            }catch(EndOfStreamException){
                //作成中に問題発生
                isLoop = false;
            }
        //ファイルが存在しなかった
        }catch(FileNotFoundException){
            isLoop = false;
        }finally{
            if(bw != null ) bw.Close();
        }
        return isLoop;
    }

    /// <summary>
    /// データをファイルから読み込む
    /// </summary>
    /// <returns><c>true</c>, if b was loaded, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="Lists">Lists.</param>
    public static bool ext_load_b(string fileName,List<uint> Lists){
        bool isLoop = true; //処理がつつがなく終わるかどうかの判断

        BinaryReader br = null;
		string path = Application.persistentDataPath + "/" + fileName;

		uint[] header = new uint[8];
		byte[] a_byte = System.Text.Encoding.Unicode.GetBytes(GAME_DATA_SAVE_MAGIC_NUMBER);

		int dataSize = 0;
        try{

			// FileMode.Open throws FileNotFoundException when the file is absent, and the catch
			// below turns that into false.
			br = new BinaryReader(File.Open(path,FileMode.Open));
            //--- ファイル読み込み処理
            try{
				for(int i=0;i<8;i++){
					header[i] = (uint)br.ReadInt32();
				}
		
                // After the eight header words, every remaining 4-byte group is read as a value
                // until PeekChar reports the end of the stream; a short final group raises
                // EndOfStreamException, which gives false.
                while(br.PeekChar() != -1){
                    uint readValue = (uint)br.ReadInt32();
                    Lists.Add(readValue);
                    ++dataSize;
                }
            }catch(EndOfStreamException){
                //作成中に問題発生
                isLoop = false;
            }
        //ファイルが存在しなかった
        }catch(FileNotFoundException){
            isLoop = false;
        }finally{
            if(br != null ) br.Close ();
        }

		//読み込んだデータに誤りが無いかどうかのチェック
		if (isLoop) {
			// Lists is not cleared before reading, so the check only matches when the caller
			// passes an empty list.
			uint dataSum = FileIo.sumWithData (Lists);
			uint crc32 = FileIo.crc32 (Lists);
			for (int i = 0, li = 4; i < li; i++) {
				uint header_wk = a_byte[i*8+0] + ((uint)a_byte[i*8+2]<<8) + ((uint)a_byte[i*8+4]<<16) + ((uint)a_byte[i*8+6]<<24);//4byte
				//マジックナンバー比較
				if (header_wk != header[i]) isLoop = false;
			}
			//ヘッダの情報と比較
			if (dataSum != header [4] || crc32 != header [5]) isLoop = false;
		}
        return isLoop;
    }


    /// <summary>
    /// CRC32
    /// </summary>
    /// <returns>処理は、ジェネレートする必要があるため、処理時間がかかる</returns>
    /// <param name="Lists">調査するリストを渡す</param>
    public static uint crc32(List<uint> Lists){
		// The 256-entry table is rebuilt on every call: entry i is i shifted right eight times,
		// XORed with 0xEDB88320 whenever the bit shifted out is 1, which gives the standard
		// reflected CRC-32 table.
		uint[] crc_table = new uint[256];
		uint crc;
		for (uint i = 0; i < 256; i++) {
			crc = i;
			for (uint j = 8; j > 0; j--) {
				if ((crc & 1) == 1) {
					crc = (crc >> 1) ^ DEFAULT_POLYNOMIAL;
				} else {
					crc >>= 1;
				}
			}
			crc_table [i] = crc;
		}

		// The register starts at 0xFFFFFFFF and is XORed with it again at the end, which gives the
		// common CRC-32; an empty list therefore returns 0xFFFFFFFF ^ 0xFFFFFFFF = 0.
		crc = DEFAULT_SEED;
		for (int i = 0, li = Lists.Count; i < li; i++) {
			//intを4バイトに
			byte[] byteData = System.BitConverter.GetBytes(Lists[i]);
			for (int j = 0; j < 4; j++) {
				// Each byte, taken in BitConverter order, is XORed with the low byte of crc to
				// pick a table entry, which is XORed into crc shifted right by eight.
				crc = (crc >> 8) ^ crc_table [(crc & 0xFF) ^ byteData [j]];
			}
		}
		crc_table = null;
		return crc ^ DEFAULT_SEED;
    }


    /// <summary>
    /// リストの合計値
    /// </summary>
    /// <returns>処理は、リストの数だけループするので処理時間がかかる</returns>
    /// <param name="Lists">調査したいリスト</param>
    public static uint sumWithData(List<uint> Lists){
        // The addition wraps modulo 2^32 in the default unchecked context; for example,
        // [0xFFFFFFFF, 2] sums to 1, so different lists can share a sum, and the CRC is stored
        // alongside it.
        uint wkSum = 0;
        for(int i=0,li=Lists.Count;i<li;i++){
				wkSum += Lists [i];
        }
        return wkSum;
    }


    /// <summary>
    /// ファイルが存在するかどうかをチェック
    /// </summary>
    /// <returns>存在すればtrue</returns>
    /// <param name="fileName">チェックしたいファイル名が入ったstring</param>
    public static bool exists_b(string fileName){
        // Only the file's presence at the path that ext_save_b and save build is checked; its
        // header and contents are not read.
        string path = Application.persistentDataPath + "/" + fileName;
        if(File.Exists(path)){
            return true;
        }else{
            return false;
        }
    }

    /// <summary>
    /// データをファイルに保存
    /// </summary>
    /// <returns><c>true</c>, if was saved, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="Lists">Lists.</param>
    public static bool save(string fileName,List<uint> Lists){
        bool isLoop = true; //処理が正常かどうか

        BinaryWriter bw = null;
        // The file holds only the values, four little-endian bytes each, so an empty list gives an
        // empty file and load reads it back as no values.
        string path = Application.persistentDataPath + "/" + fileName;
        try{
            bw = new BinaryWriter(File.Open(path,FileMode.Create));
            //--- ファイル作成処理
            try{
                for(int i=0,li=Lists.Count;i<li;i++){
                    bw.Write((int)Lists[i]);
                }
            }catch(EndOfStreamException){
                //作成中に問題発生
                isLoop = false;
            }
        //ファイルが存在しなかった
        }catch(FileNotFoundException){
            isLoop = false;
        }finally{
            if(bw != null ) bw.Close();
        }

        return isLoop;
    }

    /// <summary>
    /// データをファイルから読み込み
    /// </summary>
    /// <returns><c>true</c>, if was loaded, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="Lists">Lists.</param>
    public static bool load(string fileName,List<uint> Lists){
        bool isLoop = true; //処理がつつがなく終わるかどうかの判断

        BinaryReader br = null;
        string path = Application.persistentDataPath + "/" + fileName;
        int dataSize = 0;
        try{
            //--- ファイル読み込み処理
            br = new BinaryReader(File.Open(path,FileMode.Open));
            try{
                // Values are appended to Lists with no header or checksum test; a short trailing
                // group raises EndOfStreamException, caught as false, after the earlier values
                // were already added.
                while(br.PeekChar() != -1){
                    uint readValue = (uint)br.ReadInt32();
                    Lists.Add(readValue);
                    ++dataSize;
                }
            }catch(EndOfStreamException){
                //作成中に問題発生
                isLoop = false;
            }
        //ファイルが存在しなかった
        }catch(FileNotFoundException){
            isLoop = false;
        }finally{
            if(br != null ) br.Close ();
        }
        return isLoop;

    }

    /// <summary>
    /// PersistentDataPathのパスを読み
    /// </summary>
    /// <returns>The path.</returns>
    public static string getpath(){
        // save2, load2 and exists2 build their paths from this, so they address the same files as
        // save, load and exists_b for the same name.
        return Application.persistentDataPath;
    }



    /// <summary>
    /// ファイルが存在するかどうかをチェック
    /// </summary>
    /// <returns>存在すればtrue</returns>
    /// <param name="fileName">チェックしたいファイル名が入ったstring</param>
    public static bool exists2(string fileName){
        string path = getpath() + "/" + fileName;
        if(File.Exists(path)){
            return true;
        }else{
            return false;
        }
    }

    /// <summary>
    /// データをファイルに保存
    /// </summary>
    /// <returns><c>true</c>, if was saved, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="Lists">Lists.</param>
    public static bool save2(string fileName,List<uint> Lists){
        bool isLoop = true; //処理が正常かどうか

        BinaryWriter bw = null;
        string path = getpath() + "/" + fileName;
        try{
            // Same format as save: bare values with no header.
            bw = new BinaryWriter(File.Open(path,FileMode.Create));
            //--- ファイル作成処理
            try{
                for(int i=0,li=Lists.Count;i<li;i++){
                    bw.Write((int)Lists[i]);
                }
            }catch(EndOfStreamException){
                //作成中に問題発生
                isLoop = false;
            }
            //ファイルが存在しなかった
        }catch(FileNotFoundException){
            isLoop = false;
        }finally{
            if(bw != null ) bw.Close();
        }

        return isLoop;
    }

    /// <summary>
    /// データをファイルから読み込み
    /// </summary>
    /// <returns><c>true</c>, if was loaded, <c>false</c> otherwise.</returns>
    /// <param name="fileName">File name.</param>
    /// <param name="Lists">Lists.</param>
    public static bool load2(string fileName,List<uint> Lists){
        bool isLoop = true; //処理がつつがなく終わるかどうかの判断

        BinaryReader br = null;
        string path = getpath() + "/" + fileName;
        int dataSize = 0;
        try{
            //--- ファイル読み込み処理
            br = new BinaryReader(File.Open(path,FileMode.Open));
            try{
                // Same reading as load: every 4-byte group is appended until the stream ends, with
                // no check.
                while(br.PeekChar() != -1){
                    uint readValue = (uint)br.ReadInt32();
                    Lists.Add(readValue);
                    ++dataSize;
                }
            }catch(EndOfStreamException){
                //作成中に問題発生
                isLoop = false;
            }
            //ファイルが存在しなかった
        }catch(FileNotFoundException){
            isLoop = false;
        }finally{
            if(br != null ) br.Close ();
        }
        return isLoop;

    }

}
