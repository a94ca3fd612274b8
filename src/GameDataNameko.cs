/*
 * Holds the state of one mushroom slot and the static per-type tables behind it: a name and sell
 * price for each type number, and a pair of texture rectangles (free and planted) for each type.
 * Each instance, when constructed, parses the layout XML, builds its own list of motions and binds
 * them to the scene node whose name is derived from its index. The bind methods then put the
 * type's texture on that node, and the motion methods start or stop the named motions "生える",
 * "アイドル" and "収穫" through SceneWorkUtil. setGameObjectIntoSelf has to run before namekoGrow or
 * dead, because both restore self's position from the translation captured there. dead returns the
 * slot to type 0, which the bind methods treat as empty.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One instance per slot; the type number indexes both static tables, and index names the scene
/// node the slot draws into.
/// </summary>
public class GameDataNameko
{
    /// <summary>
    /// priceWithType doubles the price only when its effect argument equals EFFECT_TYPE_SPECIAL;
    /// EFFECT_TYPE_NORMAL and any other value leave the base price unchanged.
    /// </summary>
    public const int EFFECT_TYPE_NORMAL = 0;
    public const int EFFECT_TYPE_SPECIAL = 1;

    public const int SPECIAL_EFFECT_RATE = 32;
    /// <summary>
    /// Used only by priceWithType: with effect EFFECT_TYPE_SPECIAL, plain type 1 priced at 6 sells
    /// for 6 * 2 = 12.
    /// </summary>
    private const int SPECIAL_NAMEKO_BONUS_RATE = 2;    // 特効なめこボーナス倍率
    public const bool SPECIAL_EFFECT_SHOW_TIMING_BEFORE = true;     // trueの場合は誕生時、falseの場合初めて顔を出した時に特効表示。pc7でやってたらしいです。

    /// <summary>
    /// One catalog row: the display name and the base sell price before any special-effect bonus.
    /// </summary>
    public struct NamekoData
    {
        public string name;
        public int price;
        public NamekoData(string name, int price) { this.name = name; this.price = price; }
    }

    /// <summary>
    /// Pairs the sprite rectangle used when the mushroom is free with the one used when it is
    /// planted; both are looked up by the same type number.
    /// </summary>
    public struct FunghiImgData
    {
        public NamekoMeshManager.MeshData type_free;
        public NamekoMeshManager.MeshData type_plant;
        public FunghiImgData(NamekoMeshManager.MeshData type_free, NamekoMeshManager.MeshData type_plant)
        {
            this.type_free = type_free;
            this.type_plant = type_plant;
        }
    }

    /// <summary>
    /// Array position is the type number, so new rows must go at the end to keep existing types
    /// stable. Row 0 ("none", price 0) stands for an empty slot. Literals with leading zeros such
    /// as 098 or 006 are plain decimal in C#, so they are 98 and 6.
    /// </summary>
    private static readonly NamekoData[] NAMEKO_DATA = new NamekoData[]{
                new NamekoData("none",        0),        // 空
                new NamekoData("なめこ",      6),        // なめこ
                new NamekoData("枯れなめこ",      0),            // 枯れなめこ?
                new NamekoData("白なめこ",        20),        // 白なめこ
                new NamekoData("オニなめこ",      35),        // オニなめこ
                new NamekoData("長なめこ",        40),        // 長なめこ
                new NamekoData("双子なめこ",      50),        // 双子なめこ
                new NamekoData("ななめこ",        77),        // ななめこ
                new NamekoData("岩なめこ",        80),        // 岩なめこ
                new NamekoData("トゲなめこ",      100),        // トゲなめこ
                new NamekoData("なめこモドキ",    110),        // なめこモドキ
                new NamekoData("緑黄色なめこ",    120),        // 緑黄色なめこ
                new NamekoData("ニガクリタケ",    66),        // ニガクリタケ
                new NamekoData("傘ナシなめこ",    150),        // 傘ナシなめこ
                new NamekoData("マッスルなめこ",  160),        // マッスルなめこ
                new NamekoData("激辛なめこ",      200),        // 激辛なめこ
                new NamekoData("おでんなめこ",    210),        // おでんなめこ
                new NamekoData("三つ子なめこ",    300),        // 三つ子なめこ
                new NamekoData("天使なめこ",      410),        // 天使なめこ
                new NamekoData("おおなめこ",      410),        // おおなめこ
                new NamekoData("なめこ？",        110),        // なめこ？
                new NamekoData("群生なめこ",      500),        // 群生なめこ
                new NamekoData("ドクアジロガサ",  666),        // ドクアジロガサ
                new NamekoData("黄金なめこ",      10000),        // 黄金なめこ
                new NamekoData("なめこのコシカケ", 706),        // なめこのコシカケ
                new NamekoData("山岳なめこ",      710),        // 山岳なめこ
                new NamekoData("ワルなめこ",      800),        // ワルなめこ
                new NamekoData("ねこなめこ",      850),        // ねこなめこ
                new NamekoData("原始なめこ",      1000),        // 原始なめこ
                new NamekoData("将軍なめこ",      1250),        // 将軍なめこ
                new NamekoData("王様なめこ",      1500),        // 王様なめこ
                new NamekoData("おばけ白なめこ",  40),            // おばけ白なめこ
                new NamekoData("エリンギ",        168),        // エリンギ
                new NamekoData("ダンボールなめこ", 777),        // ダンボールなめこ
                new NamekoData("つちのこなめこ",  1200),        // つちのこなめこ
                new NamekoData("迷彩なめこ",      1500),        // 迷彩なめこ
                new NamekoData("なめリョーシカ",   2000),        // なめリョーシカ

                // 2016/06/08 追加リスト
                new NamekoData("イチゴなめこ",    398),       //イチゴなめこ
                new NamekoData("チョコなめこ",    098),       //チョコなめこ
                new NamekoData("バナナめこ",      100),       //バナナめこ
                new NamekoData("焼きなめこ",      006),       //焼きなめこ
                new NamekoData("関西風なめこ",    050),       //関西風なめこ
                new NamekoData("なめこの盛り合わせ", 3000),     //なめこの盛り合わせ
                new NamekoData("いかなめこ",      198),     //いかなめこ
                new NamekoData("なめギンチャク",  500),       //なめギンチャク
                new NamekoData("ペンギンなめこ",  1200),       //ペンギンなめこ
                new NamekoData("深海なめこ",      498),       //深海なめこ

                // 2016/07/15 追加リスト
                new NamekoData("なめこんぶ",      198),       //なめこんぶ
                new NamekoData("ヴィーナスなめこ", 2500),       //ヴィーナスなめこ
                new NamekoData("レインボーなめこ", 700),       //レインボーなめこ
                new NamekoData("力士なめこ",      160),       // 力士なめこ
                new NamekoData("大天使なめこ",    810),       // 大天使なめこ
                new NamekoData("ロボなめこ",      610),       // ロボなめこ
                new NamekoData("宇宙なめこ",      901),       // 宇宙なめこ
                new NamekoData("師匠なめこ",      6),         // 師匠なめこ
                new NamekoData("長長なめこ",      800),       // 長長なめこ
                new NamekoData("ななななななめこ", 777),       // ななななななめこ
                new NamekoData("皇帝なめこ",      1600),      // 皇帝なめこ
                new NamekoData("殿様なめこ",      1950),      // 殿様なめこ
                new NamekoData("大師匠なめこ",    410),       // 大師匠なめこ
                new NamekoData("ドロイドなめこ",  2007),       // ドロイドなめこ

          };

    /// <summary>
    /// Same order as NAMEKO_DATA, so position equals type number. Each cell is 0.0625 wide: u
    /// advances one cell per entry and after the cell ending at 1.0 it wraps to 0.0 while v drops
    /// by 0.0625. For example, 激辛なめこ sits at u 0.9375–1.0, and the next entry, おでんなめこ, sits at u
    /// 0.0–0.0625 with v 0.875–0.9375. Each planted rectangle is the free one shifted 0.25 lower in
    /// v. The last two entries have no label comment and continue the same grid.
    /// </summary>
    private static readonly FunghiImgData[] FUNGHI_IMG_DATA = new FunghiImgData[]{
                // 空(non)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.6875f,0.75f,32,58,64,64)),
                // なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.6875f,0.75f,32,58,64,64)),
                // 枯れなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.6875f,0.75f,32,58,64,64)),
                // 白なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.6875f,0.75f,32,58,64,64)),
                // オニなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.6875f,0.75f,32,58,64,64)),
                // 長なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.6875f,0.75f,32,58,64,64)),
                // 双子なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.6875f,0.75f,32,58,64,64)),
                // ななめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.6875f,0.75f,32,58,64,64)),
                // 岩なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.6875f,0.75f,32,58,64,64)),
                // トゲなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.6875f,0.75f,32,58,64,64)),
                // なめこモドキ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.6875f,0.75f,32,58,64,64)),
                // 緑黄色なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.6875f,0.75f,32,58,64,64)),
                // ニガクリタケ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.6875f,0.75f,32,58,64,64)),
                // 傘ナシなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.6875f,0.75f,32,58,64,64)),
                // マッスルなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.6875f,0.75f,32,58,64,64)),
                // 4c
                // 激辛なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.9375f,1.0000f,0.9375f,1.00f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.9375f,1.0000f,0.6875f,0.75f,32,58,64,64)),
                // おでんなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.6250f,0.6875f,32,58,64,64)),
                // 三つ子なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.6250f,0.6875f,32,58,64,64)),
                // 天使なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.6250f,0.6875f,32,58,64,64)),
                // おおなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.6250f,0.6875f,32,58,64,64)),
                // なめこ？(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.6250f,0.6875f,32,58,64,64)),
                // 群生なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.6250f,0.6875f,32,58,64,64)),
                // ドクアジロガサ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.6250f,0.6875f,32,58,64,64)),
                // 黄金なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.6250f,0.6875f,32,58,64,64)),
                // なめこのコシカケ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.6250f,0.6875f,32,58,64,64)),
                // 山岳なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.6250f,0.6875f,32,58,64,64)),
                // ワルなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.6250f,0.6875f,32,58,64,64)),
                // ねこなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.6250f,0.6875f,32,58,64,64)),
                // 原始なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.6250f,0.6875f,32,58,64,64)),
                // 将軍なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.6250f,0.6875f,32,58,64,64)),
                // 王様なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.6250f,0.6875f,32,58,64,64)),
                // 5c
                // おばけ白なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.9375f,1.0000f,0.8750f,0.9375f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.9375f,1.0000f,0.6250f,0.6875f,32,58,64,64)),
                // エリンギ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.5625f,0.6250f,32,58,64,64)),
                // ダンボールなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.5625f,0.6250f,32,58,64,64)),
                // つちのこなめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.5625f,0.6250f,32,58,64,64)),
                // 迷彩なめこ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.5625f,0.6250f,32,58,64,64)),
                // なめリョーシカ(cel)
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.5625f,0.6250f,32,58,64,64)),
                // イチゴなめこ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.5625f,0.6250f,32,58,64,64)),
                // チョコなめこ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.5625f,0.6250f,32,58,64,64)),
                // バナナなめこ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.5625f,0.6250f,32,58,64,64)),
                // 焼きなめこ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.5625f,0.6250f,32,58,64,64)),
                // 関西風なめこ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.5625f,0.6250f,32,58,64,64)),
                // なめこの盛り合わせ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.5625f,0.6250f,32,58,64,64)),
                // いかなめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.5625f,0.6250f,32,58,64,64)),
                // なめギンチャク 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.5625f,0.6250f,32,58,64,64)),
                // ペンギンなめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.5625f,0.6250f,32,58,64,64)),
                // 深海なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.5625f,0.6250f,32,58,64,64)),
                // 6c
                // なめこんぶ
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.9375f,1.0000f,0.8125f,0.8750f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.9375f,1.0000f,0.5625f,0.6250f,32,58,64,64)),
                // ヴィーナスなめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0000f,0.0625f,0.5000f,0.5625f,32,58,64,64)),
                // レインボーなめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.0625f,0.1250f,0.5000f,0.5625f,32,58,64,64)),
                // 力士なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1250f,0.1875f,0.5000f,0.5625f,32,58,64,64)),
                // 大天使なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.1875f,0.2500f,0.5000f,0.5625f,32,58,64,64)),
                // ロボなめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.2500f,0.3125f,0.5000f,0.5625f,32,58,64,64)),
                // 宇宙なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3125f,0.3750f,0.5000f,0.5625f,32,58,64,64)),
                // 師匠なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.3750f,0.4375f,0.5000f,0.5625f,32,58,64,64)),
                // 長長なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.4375f,0.5000f,0.5000f,0.5625f,32,58,64,64)),
                // ななななななめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5000f,0.5625f,0.5000f,0.5625f,32,58,64,64)),
                // 皇帝なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.5625f,0.6250f,0.5000f,0.5625f,32,58,64,64)),
                // 殿様なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6250f,0.6875f,0.5000f,0.5625f,32,58,64,64)),
                // 大師匠なめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.6875f,0.7500f,0.5000f,0.5625f,32,58,64,64)),
                // ドロイドなめこ 
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.7500f,0.8125f,0.5000f,0.5625f,32,58,64,64)),
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8125f,0.8750f,0.5000f,0.5625f,32,58,64,64)),
                new FunghiImgData(new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.7500f,0.8125f,32,58,64,64),
                                  new NamekoMeshManager.MeshData(0,0.8750f,0.9375f,0.5000f,0.5625f,32,58,64,64)),
                    };

    /// <summary>
    /// Zero-based slot number; getBindGameObjectName turns it into the scene node name this slot
    /// draws into.
    /// </summary>
    public int index { get; set; }      // 番号
    /// <summary>
    /// Only consulted for type 1, where it selects one of four texture variants and becomes cgnum
    /// directly.
    /// </summary>
    public int image { get; set; }		// 画像
    public int type { get; set; }		// 種類
    /// <summary>
    /// Indexes NAMEKO_DATA directly: type 0 yields "none", and a type at or past the table length
    /// throws IndexOutOfRangeException.
    /// </summary>
    public static string nameWithType(int type) { return NAMEKO_DATA[type].name; }
    public static int priceWithType(int type, int i_Effect) {
        int price = NAMEKO_DATA[type].price;
        if( i_Effect == GameDataNameko.EFFECT_TYPE_SPECIAL){
            price *= SPECIAL_NAMEKO_BONUS_RATE;
        }
        return price;
    }
    /// <summary>
    /// Instance methods, but they read only the static FUNGHI_IMG_DATA by the type passed in, not
    /// this slot's type.
    /// </summary>
    public NamekoMeshManager.MeshData type_free(int type) { return FUNGHI_IMG_DATA[type].type_free; }
    public NamekoMeshManager.MeshData type_plant(int type) { return FUNGHI_IMG_DATA[type].type_plant; }
    public int mode { get; set; }		// モード
    /// <summary>
    /// Compared against EFFECT_TYPE_NORMAL / EFFECT_TYPE_SPECIAL; dead resets it to 0.
    /// </summary>
    public int effect { get; set; }		// 効果
    public bool restart { get; set; }		// 再起動のたびに消滅するなめこ
    public int cgid { get; set; }		// mesh
    public int cgnum { get; set; }		// tex
    public float sort { get; set; }
    public bool draw { get; set; }		// 描くかどうか
    public GameObject self { get; set; }			// 自身
    public System.DateTime bornDate { get; set; }
    public System.DateTime deadDate { get; set; }
    /// <summary>
    /// Layout models parsed from the XML in init, keyed by model name and then part name; only the
    /// "なめこ"/"本体" entry is read here.
    /// </summary>
    private Hashtable spriteModel { get; set; }
    public ArrayList namekoMotionItems { get; set; }
    
    /// <summary>
    /// Cached result of getBindGameObjectName, refreshed by setType and the bind methods before
    /// each node lookup.
    /// </summary>
    private string objectName;          // 生やす場所を分けるオブジェクト
    private NodeObject nodeObject { get; set; }
    public ArrayList nodeObjectArray { get; set; }
    /// <summary>
    /// Both arrays are filled from the body part in init and read by position 0–3 when the texture
    /// is created, so they must be set before either bind method runs.
    /// </summary>
    public float[] size { get; set; }
    public float[] rectAngle { get; set; }
    private GameObject myObject;        // seed
    /// <summary>
    /// Position captured by setGameObjectIntoSelf; namekoGrow and dead move self back to it.
    /// </summary>
    public Vector3 translation { get; set; }

    public bool soundFlg { get; set; } // キノ虫の再生中か否かを判断するフラグ

    public void setType(int value)
    {
        // Assigning the same type again does nothing, so the texture is not reloaded.
        if (type == value) { return; }
        type = value;
        // precond: 成熟/pickなデータ移行が終わっていること
        cgnum = imageNum(type, image);

        // The texture is swapped only when the Main Camera carries Scene_mode00; otherwise only
        // type and cgnum change. An object named "Main Camera" must exist, or GetComponent is
        // called on null.
        if (null != GameObject.Find("Main Camera").GetComponent<Scene_mode00>())
        {
            objectName = getBindGameObjectName(index);
            nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, objectName);
            string path = imagePathWithType(type, image);
            // Replaces the texture on the slot's existing node object instead of creating a new
            // one.
            CreateGameObject.changeTextur(nodeObject.self, path);
        }
    }

    public static string getBindGameObjectName(int index) 
    {
        string prefix = "※なめこ_"; //マジックナンバーと文字列結合を減らすために、prefixを用意する
        // Index 0 maps to node number 1; for example, index 0 becomes "※なめこ_01" and index 9
        // becomes "※なめこ_10".
        int num = index + 1; //add one because node name starts by 1
        if (1 <= num && num <= 9) {
            // Numbers 1–9 are zero-padded to two digits by appending the digit 0 before num, so
            // num 5 gives "※なめこ_05".
            prefix = prefix + 0 + num; //prefix args
        } else {
            // Numbers 10 and above, and any num below 1 (index -1 gives "※なめこ_0"), are appended
            // without padding.
            prefix += num;
        }
        return prefix;
    }

    private static string imagePathWithType(int type, int image)
    {
        string name = string.Empty;
        string body = string.Empty;
        string suffix = string.Empty;
        body = LocalizeUtil.localizeSelectString();
        // The folder is "nameko/" followed by the string LocalizeUtil selects, then a slash.
        body = "nameko/" + body + "/";
        // Type 1 is the only type with image variants: image 0–3 maps to suffix a–d, so image 2
        // gives "…nameko01c". Any other image leaves the suffix empty, giving "…nameko01".
        if (type == 1)
        {
            switch (image)
            {
                case 0:
                    suffix = "a";
                    break;
                case 1:
                    suffix = "b";
                    break;
                case 2:
                    suffix = "c";
                    break;
                case 3:
                    suffix = "d";
                    break;
            }
            name = body + "nameko0" + type + suffix;
        }
        else if (type == 0)
        {
            // Type 0 (empty slot) has no texture, so the name stays empty before localization.
            name = string.Empty;
        }
        else if (1 <= type && type <= 9)
        {
            // Types 2–9 are zero-padded to two digits, for example type 5 gives "…nameko05".
            name = body + "nameko0" + type;
        }
        else
        {
            // Types 10 and above use the number as is, for example type 12 gives "…nameko12".
            name = body + "nameko" + type;
        }

        // The assembled path is passed through LocalizeUtil.localizeApp before being returned.
        name = LocalizeUtil.localizeApp(name);
        return name;
    }

    /// <summary>
    /// Maps a type and image to the cgnum value: type 1 uses the image number itself (0–3), and any
    /// other type uses type + 2, for example type 3 gives 5 and type 0 gives 2.
    /// </summary>
    private static int imageNum(int type, int image)
    {
        int num;
        if (type == 1)
        {
            num = image;
        }
        else
        {
            num = type + 2;
        }
        return num;
    }

    /// <summary>
    /// Every construction runs init, which looks up the Main Camera and parses the layout XML, so
    /// instances can only be created while that scene object and resource are available.
    /// </summary>
    public GameDataNameko()
    {
        init();
    }

    /// <summary>
    /// 多用しない。
    /// </summary>
    /// <param name="typeVal"></param>
    /// <returns></returns>
	private GameDataNameko initWithType(int typeVal)
    {
        // Resets all state through init and then sets type directly, bypassing setType, so cgnum
        // and the texture are not updated.
        init();
        if (this != null)
        {
            type = typeVal;
        }
        return this;
    }

    private SceneWorkUtil sceneWork;

    private void init()
    {
        // The SceneWorkUtil kept here is the one the motion start and stop methods use;
        // bindGameObjectIdol and setIdolMotion create their own short-lived instances instead.
        sceneWork = new SceneWorkUtil();
        soundFlg = false;
        namekoMotionItems = new ArrayList();
        objectName = String.Empty;
        bornDate = System.DateTime.Now;
        deadDate = System.DateTime.Now;

        GameObject camera = GameObject.Find("Main Camera");
        Scene_mode00 script = camera.GetComponent<Scene_mode00>();
        if (script != null) 
        {
            // Without Scene_mode00 on the camera, nodeObjectArray is null, and later node lookups
            // and motion control creation receive null.
            nodeObjectArray = script.nodeObjectArray;
        }
        else 
        {
            nodeObjectArray = null; 
        }

        ReadProcessXml read = new ReadProcessXml();
        // Parses the layout resource once per instance; splitLayoutModel fills spriteModel with
        // models under the "nameko/" path and fills read.motionItems.
        System.Xml.XmlElement root = read.parseXml("layout/layout_nameko");
        
        spriteModel = new Hashtable();
        read.splitLayoutModel("nameko/", spriteModel, root);

        foreach (MotionModel item in read.motionItems)
        {
            // First pass creates the motion controls for each parsed motion, attached to the
            // scene's node list.
            sceneWork.createMotionControl(item, nodeObjectArray);
        }

        // Second pass builds this instance's own motion list. Each new MotionModel takes the
        // parsed model's name and its joint and value arrays. Every searchMotionItems call in this
        // class looks in this list.
        foreach (MotionModel item in read.motionItems)
        {
            MotionModel model = new MotionModel();
            model.modelName = item.modelName;
            model.m_JointArray = item.m_JointArray;
            model.m_ValueArray = item.m_ValueArray;
            namekoMotionItems.Add(model);
        }

        //なめこのデータはパーツごとに違いが無いので、本体データを間借りする
        Hashtable bodyData = (Hashtable)((Hashtable)spriteModel["なめこ"])["本体"];
        // size and rectAngle are only assigned when the body part exists; otherwise they stay
        // unset and the texture-creating methods cannot index them.
        if (bodyData != null)
        {
            size = (float[])bodyData["size"];
            rectAngle = (float[])bodyData["rectangle"];
        }

        MotionModel idol = sceneWork.searchMotionItems(namekoMotionItems, "アイドル");
        MotionValue modelIdol = idol.m_ValueArray[0];
        // Gives each new instance a random starting frame for the idle motion, between the first
        // value's minPositon and maxPositon.
        modelIdol.framePosition = MathUtil.generateRandumInt((int)modelIdol.minPositon, (int)modelIdol.maxPositon);
    }

    // 特殊な状況でテクスチャをすり替える。
    public void bindGameObject()
    {
        // An empty slot (type 0) has no texture path, so nothing is bound.
        if (type == 0) { return; }
        objectName = getBindGameObjectName(index);
        nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, objectName);
        string path = imagePathWithType(type, image);
        cgnum = imageNum(type, image);
        // createTexturAgain rebuilds the texture on the node. It uses rectAngle[2], rectAngle[3]
        // and rectAngle[0], rectAngle[1] as separate argument pairs, and size[0..3], all taken
        // from the body part loaded in init.
        myObject = CreateGameObject.createTexturAgain(nodeObject.self, path, true, rectAngle[2], rectAngle[3], 0f, rectAngle[0], rectAngle[1], size[0], size[1], size[2], size[3]);
    }


    //アイドルの時にbindGameObject()を呼ぶとgetcomponenterrorになるのでそれを抑止
    public void bindGameObjectIdol()
    {
        if (type == 0) { return; }
        objectName = getBindGameObjectName(index);
        nodeObject = ArrayUtil.getNodeObject(nodeObjectArray, objectName);
        string path = imagePathWithType(type, image);

        // Looks up the scene object by its node name and checks whether its material already has a
        // texture: createTextur is used when there is none, and createTexturAgain when one exists.
        if (null == GameObject.Find(objectName).GetComponent<Renderer>().material.mainTexture)
        {
            myObject = CreateGameObject.createTextur(nodeObject.self, path, true, rectAngle[2], rectAngle[3], 0f, rectAngle[0], rectAngle[1], size[0], size[1], size[2], size[3]);
        }
        else
        {
            myObject = CreateGameObject.createTexturAgain(nodeObject.self, path, true, rectAngle[2], rectAngle[3], 0f, rectAngle[0], rectAngle[1], size[0], size[1], size[2], size[3]);
        }

        //アイドルモーションだけ最後のフレームで切れるのでタイマーを外でかける
        //アイドルモーションのsetMotionTimerだけ内部にあると表示されない\TT/
        SceneWorkUtil sceneWork = new SceneWorkUtil();
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "アイドル");
        sceneWork.setMotionTimer(motion);
        sceneWork = null;

        // The renderer is enabled only after the texture is in place and the idle timer is set, so
        // the slot becomes visible already animating.
        myObject.GetComponent<Renderer>().enabled = true;
    }

    private void idolAnime()
    {
        //do nothing
    }

    public void setIdolMotion(bool resetFlg)
    {
        SceneWorkUtil sceneWork = new SceneWorkUtil();
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "アイドル");
        // With resetFlg true the idle motion's first value goes back to frame 0; with false the
        // method has no effect.
        if (resetFlg)
        {
            MotionValue value = motion.m_ValueArray[0];
            value.framePosition = 0f;
        }
    }

    public void setGameObjectIntoSelf()
    {
        // Declares a local objectName that shadows the field, so the cached field is not updated
        // here.
        string objectName = getBindGameObjectName(index);
        GameObject namekoObject = GameObject.Find(objectName);
        // Adds a MeshFilter on every call, so the method is meant to run once per slot object.
        namekoObject.AddComponent(typeof(MeshFilter));
        // The position captured here is what namekoGrow and dead later restore, so this must run
        // before either of them, which also need self to be set.
        translation = namekoObject.transform.position;
		self = namekoObject;
    }

    public void namekoHarvest()
    {
        string objectName = getBindGameObjectName(index);
        NodeObject node = ArrayUtil.getNodeObject(nodeObjectArray, objectName);

        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "収穫");
        MotionValue value = motion.m_ValueArray[0];

        // movedFlg marks a motion that is already running; checking it keeps a second call from
        // retargeting and restarting the harvest motion.
        if (!value.movedFlg) {
            foreach (MotionControl control in value.moveMotions) 
            {
                control.setTarget(node);
            }
            sceneWork.setMotionTimer(motion);
        }
    }

    public void removeNamekoHarvest()
    {
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "収穫");
        MotionValue value = motion.m_ValueArray[0];
        // The timer is removed only while the motion is running, so calling this on an idle slot
        // is harmless.
        if (value.movedFlg) 
        {
            sceneWork.removeMotionTimer(motion);
        }
    }

    public void namekoIdol()
    {
        string objectName = getBindGameObjectName(index);
        NodeObject node = ArrayUtil.getNodeObject(nodeObjectArray, objectName);

        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "アイドル");
        MotionValue value = motion.m_ValueArray[0];

        // Unlike harvest and grow, the idle motion has no movedFlg check, so each call retargets
        // the controls and sets the timer again.
        foreach (MotionControl control in value.moveMotions)
        {
            control.setTarget(node);
        }

        sceneWork.setMotionTimer(motion);
    }

    public void removeIdolMotion()
    {
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "アイドル");
        MotionValue value = motion.m_ValueArray[0];
        if (value.movedFlg)
        {
            sceneWork.removeMotionTimer(motion);
        }
    }

    public void namekoGrow()
    {
        string objectName = getBindGameObjectName(index);
        NodeObject node = ArrayUtil.getNodeObject(nodeObjectArray, objectName);
       
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "生える");
        MotionValue value = motion.m_ValueArray[0];

        // Same guard as namekoHarvest: an already-running grow motion is not restarted.
        if (!value.movedFlg) {
            foreach (MotionControl control in value.moveMotions)
            {
                control.setTarget(node);
            }
            sceneWork.setMotionTimer(motion);
        }
        // Snaps the object back to its captured position whether or not the motion was started;
        // this requires setGameObjectIntoSelf to have run.
        self.transform.position = translation;
    }

    public void removeGrowMotion() 
    {
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, "生える");
        MotionValue value = motion.m_ValueArray[0];
        if (value.movedFlg)
        {
            sceneWork.removeMotionTimer(motion);
        }
    }

    //MotionModelを含んだMotionValueを取ってくる。
    public MotionValue getMotionValueWithName(string motionName)
    {
        MotionModel motion = sceneWork.searchMotionItems(namekoMotionItems, motionName);
        // Returns only the first value entry of the named motion, which is also the entry the
        // start and stop methods check movedFlg on.
        MotionValue value = motion.m_ValueArray[0];
        return value;
    }

    private void initWithCoder()
    {

    }

    private void encodeWithCoder()
    {
    }

    public void dead(ArrayList io_SpecialEffectList)
    {
        // Clearing type to 0 marks the slot empty, so bindGameObject and bindGameObjectIdol skip
        // it until a new type is set.
        type = 0;
        image = 0;
        mode = 0;
        effect = 0;
        draw = false;
        // Restores the position captured by setGameObjectIntoSelf, undoing any offset left by a
        // motion.
        self.transform.position = translation;
        // The effect list is optional. When it is given, its entry at this slot's index must be a
        // GameObject, which is deactivated.
        if( io_SpecialEffectList != null ){
            (io_SpecialEffectList[index] as GameObject).SetActive(false);
        }
    }

    /// <summary>
    /// The gap is measured between bornDate values, and Duration makes it absolute, so the order
    /// of the two does not matter.
    /// </summary>
    private TimeSpan compareByBornData(GameDataNameko item)
    {
        // For example, births at 10:00 and 10:05 give a five-minute span whichever instance it is
        // called on.
        return (this.bornDate - item.bornDate).Duration();
    }
}
