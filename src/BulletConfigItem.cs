/*
 * Plain holder for one bullet's settings as parsed by BulletManager: the id key, expense, scale,
 * prefab id, the two particle ids and layer.
 */
using UnityEngine;

public class BulletConfigItem
{
    public BulletConfigItem(int nBulletID,int nExpense,Vector3 fScale,int nPrefabID,int nFirstCollsionPsID,int nFlyingPsID, int layer)
    {
        bulletID = nBulletID;
        expense = nExpense;
        scale = fScale;
        prefabID = nPrefabID;
        firstCollisonPsID = nFirstCollsionPsID;
        flyingPsID = nFlyingPsID;
        this.layer = layer;
    }

    public int bulletID;
    public int expense;
    public Vector3 scale;
    public int prefabID;
    public int firstCollisonPsID;
    public int flyingPsID;
    public int layer;
}
