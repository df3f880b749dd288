/*
 * Joins a random adjective from firstWords and a random noun from lastWords; half the time, when
 * Random.Range(0, 2) gives 0, it appends a number from 1 to 999, because the integer upper bound
 * is exclusive.
 */
using UnityEngine;

/// <summary>
/// 随机名字 (GameCenter.RANDOMNAME) : 形容词 + 名词, 有时带个数字, 给机器人用
/// </summary>
public class TRRandomName
{
    static readonly string[] firstWords = { "快乐的", "无敌", "疯狂", "幸运", "霸气", "可爱的", "冷静", "神秘", "闪电", "金色", "深海", "小" };
    static readonly string[] lastWords = { "渔夫", "船长", "海盗", "鲨鱼", "海豚", "章鱼", "水手", "炮手", "龙虾", "鲸鱼", "海龟", "小丑鱼" };

    public string GetOneName()
    {
        string name = firstWords[Random.Range(0, firstWords.Length)] + lastWords[Random.Range(0, lastWords.Length)];
        if (Random.Range(0, 2) == 0)
        {
            name += Random.Range(1, 1000);
        }
        return name;
    }
}
