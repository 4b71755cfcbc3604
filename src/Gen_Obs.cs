/*
 * Spawns roadside trees and lane objects at intervals while a run is active and the car is not
 * dead. Each interval may place a tree, then rolls the next gap from Game_Play's range, shortened
 * with speed, and places one obstacle, coin or defense item on a road.
 */
using UnityEngine;
public class Gen_Obs : MonoBehaviour
{
    public bool R;
    public bool L;
    public Transform[] Roads;
    public Transform Tree_Post;

    float time_;
    float time_max = 1;

    void Update()
    {
        if (Game_Play.gameplaying && Game_Play.isPlay && !Game_Play.gp.dead)
        {
            if (time_ < time_max)
            {
                time_ += Time.deltaTime;
            }
            else
            {
                // Trees appear on 60 percent of intervals.
                if (Random.Range(0, 100) < 60)
                {
                    Instantiate(Game_Play.gp.prefabsTree[Random.Range(0, Game_Play.gp.prefabsTree.Length)], Tree_Post.position, Quaternion.identity);
                }

                // Faster speed shortens the gap: at speed 20 with genTime_perPlus 0.03 gapCut is
                // 0.6, so a 0.8 to 1.2 second gap becomes 0.2 to 0.6.
                float gapCut = Game_Play.gp.speed;
                gapCut *= Game_Play.gp.genTime_perPlus;

                time_max = Random.Range(Game_Play.gp.genTimeRang_A, Game_Play.gp.genTimeRang_B);
                time_max = time_max - gapCut;

                // The chance of halving the gap grows with gapCut; with gapCut below 1 it never
                // happens.
                if (Random.Range(0, Game_Play.gp.perChange_x2Obs) < (int)gapCut) { time_max = time_max / 2; }

                time_ = 0;
                GameObject prefab;
                // Random.Range with ints excludes the upper bound, so lane is 0 or 1 and only
                // Roads[0] and Roads[1] are used.
                int lane = Random.Range(0, 2);
                int type = 1;//Obs

                prefab = Game_Play.gp.prefabsOBS[Random.Range(0, Game_Play.gp.prefabsOBS.Length)];

                // One roll picks the item: below perChange_Def (3) it gives the defense item when
                // allowed, else below perChange_Coin (30) a coin, else an obstacle. While a turbo
                // is active the defense item becomes a coin; otherwise spawning one closes
                // _isCanGen_DefItem until the cooldown started after a turbo reopens it.
                int itemRoll = Random.Range(0, 100);
                if (itemRoll < Game_Play.gp.perChange_Coin) { type = 0; prefab = Game_Play.gp.prefabsCoin; }

                if (Game_Play.gp._isCanGen_DefItem && itemRoll < Game_Play.gp.perChange_Def) { type = 2; prefab = Game_Play.gp.prefabsOther[0]; }

                if (type == 2)
                {
                    if (Game_Play.gp.Item_DefActive)
                    {
                        type = 0;
                        prefab = Game_Play.gp.prefabsCoin;
                    }
                    else
                    {
                        Game_Play.gp._isCanGen_DefItem = false;
                    }
                }

                GameObject obs = Instantiate(prefab, Roads[lane].position, Quaternion.identity) as GameObject;
                if (type == 0)//coin
                {
                }

                if (type == 1)//Obs
                {
                    // If both L and R are set, R wins because it is applied last.
                    if (L) { obs.GetComponent<OBS_>().dirOut = Vector3.left; }
                    if (R) { obs.GetComponent<OBS_>().dirOut = Vector3.right; }
                }
            }
        }
    }
}
