/*
 * Maps a score to a tier name or a tier badge sprite in fixed 500-point bands, with sprites loaded
 * from one asset bundle path under streaming assets. Each loaded sprite is recorded in a static
 * list so that Close can release them all through ResManager and then empty the list. The list is
 * created only when Instance first builds the object, so Instance must be read before GetDWSprite
 * or Close is used.
 */
using System.Collections.Generic;
using UnityEngine;

//段位管理类
public class DWManager {
    private static DWManager instance;
    
    public static DWManager Instance {
        get {
            if (instance == null) {
                instance = new DWManager();
                allSprite = new List<Sprite>();
            }
            return instance;
        }
    }
    
    //段位图集
    private static string abPath = Application.streamingAssetsPath + "/GameRes/dwimg";
    
    //保存图片数据
    private static List<Sprite> allSprite;
    
    

    /// <summary>
    /// Bands are tested in rising order: below 1500, then 500-wide bands up to 3500, then 3500 and
    /// above; for example, 1750 fails the first test and matches the 1500–2000 band.
    /// </summary>
    public string GetDWStr(int scord) {
        if (scord<1500) {
            return "白银棋手";
        }
        else if(scord>=1500 && scord<2000){
            return "黄金棋手";
        }
        else if (scord>=2000 && scord<2500) {
            return "铂金棋手";
        }
        else if (scord>=2500 && scord<3000) {
            return "钻石棋手";
        }
        else if (scord>=3000 && scord<3500) {
            return "大师棋手";
        }
        else if (scord>=3500) {
            return "王者巅峰";
        }
        return "段位异常";
    }

    /// <summary>
    /// Uses the same bands as GetDWStr. Every call loads the badge again and appends it to
    /// allSprite, so three calls with 2600 add three entries, which Close later releases one by
    /// one.
    /// </summary>
    public Sprite GetDWSprite(int scord) {
        if (scord < 1500) {
            
                Sprite spr =
                    Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("bai_ying_01",
                        abPath,true);
                allSprite.Add(spr);
                return spr;
            
        }
        else if(scord>=1500 && scord<2000){
            Sprite spr =
                Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("huang_jing_01",
                    abPath,true);
            allSprite.Add(spr);
            return spr;
        }
        else if (scord>=2000 && scord<2500) {
            Sprite spr =
                Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("bo_jing_01",
                    abPath,true);
            allSprite.Add(spr);
            return spr;
        }
        else if (scord>=2500 && scord<3000) {
            
            Sprite spr =
                Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("zuan_shi_01",
                    abPath,true);
            allSprite.Add(spr);
            return spr;
        }
        else if (scord>=3000 && scord<3500) {
            Sprite spr =
                Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("da_shi_01",
                    abPath,true);
            allSprite.Add(spr);
            return spr;
        }
        else if (scord>=3500) {
            
            Sprite spr =
                Singleton<ResManager>.Instance.ResLoadTforAsset<Sprite>("wang_zhe_01",
                    abPath,true);
            allSprite.Add(spr);
            return spr;
        }

        return null;
    }

    /// <summary>
    /// Releases each recorded sprite against abPath and then clears the list, so a second Close
    /// does nothing until new sprites are loaded.
    /// </summary>
    public void Close() {
        if (allSprite.Count>0) {
            for (int i = 0; i < allSprite.Count; i++) {
                Singleton<ResManager>.Instance.ReleaseUnInsAsset(abPath,allSprite[i]);
            }
            allSprite.Clear();
        }
    }
}
