/*
 * Cycles the graphics quality of the serialized Optimization through every QualityGraphicsLevel
 * value on each click and shows the new level as decorated text. The button hides itself in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;




public class QualityBtn : MonoBehaviour
{
    [SerializeField]
    private Optimization optimization;
    private Text txt;
    private int qualityCount;



    private void Awake()
    {
        txt = GetComponentInChildren<Text>();
        qualityCount = Enum.GetNames(typeof(Optimization.QualityGraphicsLevel)).Length;
        gameObject.SetActive(false);
        txt.text = "H I G H";
    }



    public void OnClickBtn()
    {
        int nextLevel = (int)optimization.Quality;
        nextLevel++;
        // Wraps past the last enum value. For example, with three levels, 2 becomes 3, which
        // resets to 0.
        if (nextLevel >= qualityCount)
        {
            nextLevel = 0;
        }
        optimization.Quality = (Optimization.QualityGraphicsLevel)nextLevel;
        txt.text = TextDecorator.Decorate(optimization.Quality.ToString(), false);
    }
}
