// Stand-in for the town scenes (their art is not shipped): the castle lobby ("castle_lobby") and the
// town battle map ("castle_scene01", TownTable's BGSceneName) hold the town's markers: where the
// party starts, the five placement spots of the resource buildings, the castle and the four gates on
// the road from the start to the castle; and a camera.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterTown()
    {
        Engine.RegisterScene("castle_lobby", TownMap);
        Engine.RegisterScene("castle_scene01", TownMap);
    }

    static void TownMap()
    {
        BattleMap();
        TownPositionInfo town = Add<TownPositionInfo>("TownPositionInfo");
        town.StartPositionObj.transform.localPosition = new Vector3(0, 0, -30);
        for (int i = 0; i < 5; i++) town.TownObjectPositionObj[i].transform.localPosition = new Vector3(i % 2 == 0 ? -12 : 12, 0, 4 * i);
        town.TownObjectPositionObj[5].transform.localPosition = new Vector3(0, 0, 25);
        for (int i = 6; i < 10; i++) town.TownObjectPositionObj[i].transform.localPosition = new Vector3(0, 0, -20 + 8 * (i - 6));
    }
}
