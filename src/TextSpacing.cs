/*
 * UI mesh effect that widens the spacing between characters of a Text. Each character is shifted
 * right by _textSpacing times its index within its line, so the first character of each line stays
 * in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    /// <summary>
    /// 间距 默认间距为1
    /// </summary>
    public float _textSpacing = 1;

    override public void ModifyMesh(VertexHelper vh)
    {
        //组件未激活  ||  顶点数量为0 时 直接返回
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        //没有Text 时 返回
        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }
        //获取顶点顶点流
        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        //获取一共几个 几个顶点
        int vertexTotalCount = vh.currentIndexCount;
        //将一个字符串按换行符分成n行
        string[] lines = text.text.Split('\n');
        //每一行的第一个顶点的索引
        Line[] lineArray = new Line[lines.Length];//声明与lines等长
        //每一行第一个顶点坐标的赋值
        for (int j = 0; j < lineArray.Length; j++)
        {
            //第0行的开始坐标为0，后面每行的开始坐标
            if (j == 0)
            {
                // The second argument is the line's character count. Every line except the last
                // adds one for the '\n' that Split removed.
                lineArray[j] = new Line(0, lines[j].Length + 1);
            }
            //中间行的开始坐标为上一行的结束坐标 + 1
            else if (j > 0 && j < lineArray.Length - 1)
            {
                lineArray[j] = new Line(lineArray[j - 1].EndVertexIndex + 1, lines[j].Length + 1);
            }
            //最后一行的开始坐标为上一行的结束坐标 + 1
            else
            {
                lineArray[j] = new Line(lineArray[j - 1].EndVertexIndex + 1, lines[j].Length);
            }
        }
        //遍历每一行第一个顶点坐标
        for (int i = 0; i < lineArray.Length; i++)
        {
            //遍历每一行的所有顶点
            for (int v = lineArray[i].StartVertexIndex + 6; v <= lineArray[i].EndVertexIndex; v++)
            {
                if (v < 0 || v >= vertexList.Count)
                    continue;
                //获取文字的顶点
                UIVertex uiVertex = vertexList[v];
                // Integer division gives the character index within the line, so all six vertices
                // of one character move together. For example, v = start + 14 is character 2 and
                // is shifted by 2 × _textSpacing.
                uiVertex.position += new Vector3(_textSpacing * ((v - lineArray[i].StartVertexIndex) / 6), 0, 0);
                //重新赋值
                vertexList[v] = uiVertex;
                //一个汉字 有4个 顶点
                //这个if判断用于 将前三个顶点赋值到应该组成一个汉字的 顶点上
                if (v % 6 <= 2)
                {
                    // The stream repeats quad corners in the order 0,1,2,2,3,0, so stream slots
                    // 0–2 map to quad vertices 0–2, slot 4 maps to corner 3, and slots 3 and 5 are
                    // repeats. For example, v = 8 writes quad vertex 6 and v = 10 writes quad
                    // vertex 7.
                    vh.SetUIVertex(uiVertex, v / 6 * 4 + v % 6);
                }
                //这个if判断用于 把后3个顶点 放到后面的字符中去
                if (v % 6 == 4)
                {
                    vh.SetUIVertex(uiVertex, v / 6 * 4 + v % 6 - 1);
                }
            }
        }
    }
}
