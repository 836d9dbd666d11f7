/*
 * Picks keys at random from a dictionary of key-to-weight pairs, where each key's chance is its
 * weight divided by the sum of all weights. GetRandArray draws repeatedly through GetSingleRandNum
 * on its own copy of the input and removes each winner, so it returns distinct keys.
 */
using System.Collections.Generic;
using System.Linq;
public class ProbabilityTool : SingletonBase<ProbabilityTool> {

    //构造函数
    public ProbabilityTool()
    {
      
    }

    /// <summary>
    /// 返回一个与概率对应的数
    /// </summary>
    /// <param name="dic"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public List<int> GetRandArray(Dictionary<int, float> dic, int num)
    {
        // Draws happen on a copy, so the caller's dictionary keeps all its entries while winners
        // are removed here.
        Dictionary<int, float> tempDic = new Dictionary<int, float>();
        foreach (int key in dic.Keys)
        {

            tempDic.Add(key, dic[key]);

        }
        List<int> returnList = new List<int>();
        for (int i = 0; i < num; i++)
        {
            // Stops once every key has been drawn. For example, three keys with num 5 give only
            // three results.
            if (tempDic.Count <= 0)
            {
                break;
            }
            int resultIndex = GetSingleRandNum(tempDic);
            tempDic.Remove(resultIndex);
            returnList.Add(resultIndex);
        }
        return returnList;
    }

    public int GetSingleRandNum(Dictionary<int, float> dic)
    {
        float valueSum = 0;
        foreach (int key in dic.Keys)
        {
            valueSum += dic[key];
        }
        // Example: with weights {1:0.2, 2:0.8} and Random.value 0.5, sumDice is 0.5. Key 1 brings
        // the running sum to 0.2, which is not above 0.5. Key 2 brings it to 1.0, so key 2 is
        // returned.
        float sumDice = UnityEngine.Random.value * valueSum;  //产生骰子总数
        float addDice = 0;
        foreach (int key in dic.Keys)
        {
            addDice += dic[key];//累加骰子

            if (addDice> sumDice) //判断骰子累加数是否大于大乐透总数，是输出
            {
                return key;
            }
        }
        // Reached when no running sum exceeds the roll, for instance when Random.value returns 1.
        // Keys.Last needs a non-empty dictionary.
        return dic.Keys.Last(); //超出概率总和，默认返回值
    }
}
