using System.Collections.Generic;
using GameDataEditor;

// The data classes for the schemas of Resources/gde_data.json: one field for each field of the
// schema, filled by the Game Data Editor runtime.

public class GDEUserDataData : IGDEData
{
    public int nowlevel;
    public string nowcar;
    public int money;
}

public class GDECarData : IGDEData
{
    public bool isunlcok;
    public int money;
    public GDETrashmasterData current_master;
}

public class GDETrashmasterData : IGDEData
{
}

public class GDELevelDataData : IGDEData
{
    public float Time;
    public float g1st;
    public float g2st;
    public float g3st;
    public int nowStars;
    public int money;
    public bool isunlcok;
    public float bounsRatio;
    public bool randomTrashPointList;
    public float trashMaxDistance;
    public int randomTrashPointCount;
    public float TrashExitWeight;
    public List<float> trashEachCreateWeight = new List<float>();
    public float nextCreateTrashCondition;
}
