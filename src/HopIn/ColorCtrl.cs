/*
 * Recolours the level's sprites. In Start it collects the SpriteRenderers of Looper's circles,
 * lines and vertical lines, and paints them all with colors[0]. PaintAll stores the colour in
 * GameManager.generalColor, and Paint applies that shared value, so generalColor is the reference
 * colour that Circle compares against. OneCirclePaint waits 2 s, then gives one circle's direct
 * children a random palette colour that differs from generalColor.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace HopIn
{
    public class ColorCtrl : MonoBehaviour
    {
        //Приватные Поля
        Color32 paintedColor;
        Looper looper;
        GameManager gameManager;

        public List<Color32> colors = new List<Color32>();

        //Приватные Списки
        List<SpriteRenderer> circlesColor = new List<SpriteRenderer>();
        List<SpriteRenderer> linesColor = new List<SpriteRenderer>();
        List<SpriteRenderer> linesVertColor = new List<SpriteRenderer>();

        void Awake()
        {
            // The lists are read from Looper in Start, after every Awake has run.
            looper = GetComponent<Looper>();
        }

        //Порядок инициализации

        void Start()
        {
            gameManager = GameManager.instance;
            //Инициализируем все списки с циндрами и линиями
            circlesColor = DefineSpriteRenList(looper.ListCircles);
            linesColor = DefineSpriteRenList(looper.ListLines);
            linesVertColor = DefineSpriteRenList(looper.ListLinesVertical);

            //Красим все в первый цвет
            PaintAll(colors[0]);
        }
        //Метод для покраски всех приватных списков
        public void PaintAll(Color32 color)
        {
            gameManager.generalColor = color;
            Paint(circlesColor);
            Paint(linesColor);
            Paint(linesVertColor);
        }
        //Метод для определения спискa из компонентов SpriteRenderer
        List<SpriteRenderer> DefineSpriteRenList(List<Transform> list)
        {
            List<SpriteRenderer> listSpiteR = new List<SpriteRenderer>();

            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].GetComponent<SpriteRenderer>())
                {
                    listSpiteR.Add(list[j].GetComponent<SpriteRenderer>());
                }

                foreach (Transform ch in list[j])
                {

                    if (ch.GetComponent<SpriteRenderer>())
                    {
                        listSpiteR.Add(ch.GetComponent<SpriteRenderer>());
                    }
                    foreach (Transform ch_2 in ch.transform)
                    {
                        if (ch_2.GetComponent<SpriteRenderer>())
                        {
                            listSpiteR.Add(ch_2.GetComponent<SpriteRenderer>());
                        }
                        foreach (Transform ch_3 in ch_2.transform)
                        {
                            if (ch_3.GetComponent<SpriteRenderer>())
                            {
                                listSpiteR.Add(ch_3.GetComponent<SpriteRenderer>());
                            }
                        }
                    }
                }

            }
            return listSpiteR;
        }
        //Метод для конкретной покраски списка
        void Paint(List<SpriteRenderer> listSpiteR)
        {

            for (int i = 0; i < listSpiteR.Count; i++)
            {
                //Меняем цвет каждого компонента
                listSpiteR[i].color = gameManager.generalColor;
            }

        }
        //Метод для окрашивания одного циндра
        public void OneCirclePaint(GameObject circle)
        {

            StartCoroutine(WaitAndCircleColorChange(2f, circle));
        }

        IEnumerator WaitAndCircleColorChange(float waitTime, GameObject circle)
        {
            yield return new WaitForSeconds(waitTime);
            Color32 rndColor = colors[Random.Range(0, colors.Count)];
            // The palette must contain a colour that differs from generalColor, or this loop never
            // ends.
            while (gameManager.generalColor.Equals(rndColor))
            {
                rndColor = colors[Random.Range(0, colors.Count)];
            }

            // Only the circle's direct children are recoloured; the circle's own renderer and
            // deeper descendants keep their colour.
            foreach (Transform ch in circle.transform)
            {
                if (ch.GetComponent<SpriteRenderer>())
                {
                    ch.GetComponent<SpriteRenderer>().color = rndColor;
                }

            }
        }
    }
}
