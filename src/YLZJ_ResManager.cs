/*
 * Wraps Resources.Load with fixed folder prefixes: each method builds a path from its argument and
 * returns whatever Load gives, which is null when nothing is at that path. The three sprite-array
 * methods size their array from the matching skin list in the saved data. That gives them one
 * sprite per skin ID, so the arrays line up with the list indices.
 */
using UnityEngine;

/// <summary>
/// Loads art and prefabs through Resources; the paths are listed in the README.
/// </summary>
public class YLZJ_ResManager : Singleton<YLZJ_ResManager>
{
    public Sprite LoadImg(string name)
    {
        return Resources.Load<Sprite>("Img/" + name);
    }

    public GameObject LoadSkinUIItem(string name)
    {
        return Resources.Load<GameObject>("UI/" + name);
    }

    public Sprite[] LoadCarSprits()
    {
        return LoadSprits("SkinSprites/Car/", Singleton<YLZJ_DataManager>.Instance.data.CarSkinList.Count);
    }

    public Sprite[] LoadPackSprits()
    {
        return LoadSprits("SkinSprites/Pack/", Singleton<YLZJ_DataManager>.Instance.data.PackSkinList.Count);
    }

    public Sprite[] LoadPlayerSprits()
    {
        return LoadSprits("SkinSprites/Player/", Singleton<YLZJ_DataManager>.Instance.data.PlayerSkinList.Count);
    }

    public GameObject LoadCarSkin(int id)
    {
        return Resources.Load<GameObject>("Skins/Car/" + id);
    }

    public GameObject LoadPackSkin(int id)
    {
        return Resources.Load<GameObject>("Skins/Pack/" + id);
    }

    public GameObject LoadPlayerSkin(int id)
    {
        return Resources.Load<GameObject>("Skins/Player/" + id);
    }

    /// <summary>
    /// The level number is appended as it is, so 3 gives "Levels/Level3". YLZJ_GameCol first wraps
    /// currentLv into the range 1 to maxLV before calling this.
    /// </summary>
    public GameObject LoadLevel(int lv)
    {
        return Resources.Load<GameObject>("Levels/Level" + lv);
    }

    /// <summary>
    /// Loads path+0 up to path+(count-1). With count 6 and "SkinSprites/Car/", that is Car/0
    /// through Car/5. A missing sprite leaves a null entry, and the array keeps its length.
    /// </summary>
    private Sprite[] LoadSprits(string path, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Resources.Load<Sprite>(path + i);
        }
        return sprites;
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
