using System.Collections.Generic;
using UnityEngine;

namespace HopIn
{
    /// <summary>
    /// Keeps the level endless: circles, lines and vertical lines the player has left behind move
    /// ahead of the foremost ones; on restart every item goes back to its starting place.
    /// </summary>
    public class Looper : MonoBehaviour
    {
        //PUBLIC FIELDS
        public List<Transform> ListCircles = new List<Transform>();
        public List<Transform> ListLines = new List<Transform>();
        public List<Transform> ListLinesVertical = new List<Transform>();

        //LOCAL FIELDS
        GameManager gameManager;
        List<Transform> items = new List<Transform>();
        List<float> initOffsets = new List<float>();
        float stepCircles, stepLines, stepLinesVertical;

        void Awake()
        {
            gameManager = GameManager.instance;
            // Circle i opens vertical line i; Circle.Start reads the link.
            for (int i = 0; i < ListCircles.Count; i++)
            {
                ListCircles[i].GetComponent<Circle>().LinkedLineVertical = ListLinesVertical[i].gameObject;
            }
            stepCircles = Step(ListCircles);
            stepLines = Step(ListLines);
            stepLinesVertical = Step(ListLinesVertical);
            // Start places are kept as offsets from the camera, which stays where the round ended.
            items.AddRange(ListCircles);
            items.AddRange(ListLines);
            items.AddRange(ListLinesVertical);
            foreach (Transform item in items)
            {
                initOffsets.Add(item.position.x - gameManager.mainCamera.transform.position.x);
            }
        }
        //Items of a list stand evenly spaced, one step apart
        float Step(List<Transform> list)
        {
            Transform[] lastFirst = DefineLastFirst(list);
            return (lastFirst[1].position.x - lastFirst[0].position.x) / (list.Count - 1);
        }

        public void NewLoopObjPos()
        {
            MoveAhead(ListCircles, stepCircles);
            MoveAhead(ListLines, stepLines);
            MoveAhead(ListLinesVertical, stepLinesVertical);
        }
        // An item more than one step behind the player goes one step past the foremost one.
        void MoveAhead(List<Transform> list, float step)
        {
            Transform[] lastFirst = DefineLastFirst(list);
            while (lastFirst[0].position.x < gameManager.Player.transform.position.x - step)
            {
                lastFirst[0].position = new Vector3(lastFirst[1].position.x + step, lastFirst[0].position.y, lastFirst[0].position.z);
                ResetItem(lastFirst[0]);
                lastFirst = DefineLastFirst(list);
            }
        }
        void ResetItem(Transform item)
        {
            if (item.GetComponent<Circle>())
                item.GetComponent<Circle>().SetInitial();
            else if (item.GetComponent<LineVertical>())
                item.GetComponent<LineVertical>().SetInitial(item.position.x);
            else
            {
                // A line shows again the acorns it carries.
                foreach (Transform child in item)
                    child.gameObject.SetActive(true);
            }
        }

        public void GameOver()
        {
            foreach (Transform circle in ListCircles)
            {
                circle.GetComponent<Circle>().GameOver();
            }
        }

        public void GameObjInitPos()
        {
            float camX = gameManager.mainCamera.transform.position.x;
            for (int i = 0; i < items.Count; i++)
            {
                items[i].position = new Vector3(camX + initOffsets[i], items[i].position.y, items[i].position.z);
                ResetItem(items[i]);
            }
        }

        /// <summary>
        /// Returns {rearmost, foremost} of the list by x.
        /// </summary>
        public Transform[] DefineLastFirst(List<Transform> list)
        {
            Transform last = list[0], first = list[0];
            foreach (Transform item in list)
            {
                if (item.position.x < last.position.x)
                    last = item;
                if (item.position.x > first.position.x)
                    first = item;
            }
            return new Transform[] { last, first };
        }
    }
}
