/*
 * Controls one circle obstacle made of a down half, an up half, a copy used only for animation,
 * and box colliders above and under it. Awake finds the children by exact name and caches every
 * BoxCollider2D on the down half. Start needs LinkedLineVertical to be assigned before it runs.
 * Hide makes the linked vertical line move away, plays the transparency animation, turns the
 * colliders off, and swaps the halves for the animation copy until a delay ends. GameOver scales
 * the circle down unless it is already fading. CirleColorChange either schedules a repaint of this
 * circle alone through ColorCtrl or repaints the whole scene with this circle's colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace HopIn
{
    public class Circle : MonoBehaviour
    {
        //PUBLIC FIELDS
        public GameObject LinkedLineVertical { get; set; }
        public GameObject circle4Anim;
        //PRIVATE FIELDS
        Transform circleDown, circleUp;
        Animator animator; //Аниматор для анимации затемнения цилиндра                                                                

        SpriteRenderer circleDownSpriteR;

        BoxCollider2D aboveCircle, underCircle;

        List<BoxCollider2D> circleDownColls = new List<BoxCollider2D>();

        Vector3 circleInitScale;
        Vector3 initDownCircle;
        GameManager gameManager;
        LineVertical lineVerticalScript;
        ColorCtrl colorCtrl;
        //КОНСТРУКТОР
        void Awake()
        {
            gameManager = GameManager.instance;
            animator = GetComponent<Animator>();
            colorCtrl = gameManager.ClassKeeper.GetComponent<ColorCtrl>();
            // The scale is stored so that SetInitial can undo the scale-down animation.
            circleInitScale = transform.localScale;

            foreach (Transform child in transform)
            {
                if (child.name == "СirclePartDown")
                    circleDown = child;
                else if (child.name == "СirclePartUp")
                    circleUp = child;

                if (child.name == "AboveCircle")
                    aboveCircle = child.gameObject.GetComponent<BoxCollider2D>();
                else if (child.name == "UnderCircle")
                    underCircle = child.gameObject.GetComponent<BoxCollider2D>();
                else if (child.name == "СircleForAnim")
                {
                    circle4Anim = child.gameObject;
                }

            }
            // circleDown must have been found by name above; every BoxCollider2D on it is
            // collected so CtrlColliders can toggle them together.
            foreach (BoxCollider2D coll in circleDown.GetComponents<BoxCollider2D>())
            {
                circleDownColls.Add(coll);
            }

            circleDownSpriteR = circleDown.GetComponent<SpriteRenderer>();

            
        }
        void Start()
        {
            lineVerticalScript = LinkedLineVertical.GetComponent<LineVertical>();
            SetInitial();
            circle4Anim.SetActive(false);
        }
        //ФУНКЦИЯ для Состояния Скрытый
        public void Hide()
        {
            lineVerticalScript.CanMoveAway = true;
            animator.SetBool(gameManager.strIsToTransparent, true);
            CtrlColliders(false);
            // The total time hidden is about 2.3 s: 0.1 s before the halves are swapped, plus the
            // 2.2 s passed here.
            StartCoroutine(WaitAndPrepateToShow(2.2f));//ждать пока НЕ ЗАКОНЧИТСЯ анимация затемнения
        }

        IEnumerator WaitAndPrepateToShow(float waitTime)
        {
            // The short wait lets the transparency animation start before the real halves are
            // hidden and the animation copy is shown.
            yield return new WaitForSeconds(0.1f);
            circleDown.gameObject.SetActive(false);
            circleUp.gameObject.SetActive(false);
            circle4Anim.SetActive(true);
            yield return new WaitForSeconds(waitTime);


            animator.SetBool(gameManager.strIsToTransparent, false);

            circleDown.gameObject.SetActive(true);
            circleUp.gameObject.SetActive(true);
            circle4Anim.SetActive(false);
            CtrlColliders(true);
            // If the game ended during the wait, the circle is restored and then deactivated, and
            // it stays off until SetInitial reactivates it.
            if (gameManager.IsGameOver)
            {
                gameObject.SetActive(false);
            }

        }
        void CtrlColliders(bool value)
        {
            aboveCircle.enabled = value;
            underCircle.enabled = value;

            foreach (BoxCollider2D coll in circleDownColls)
            {
                coll.enabled = value;
            }
        }
        public void GameOver()
        {

            lineVerticalScript.CanMoveAway = true;

            // While the transparency animation is running, the scale-down is skipped so the two
            // animations don't overlap.
            if (!animator.GetBool(gameManager.strIsToTransparent))
            {
                animator.SetBool(gameManager.strIsScaleDown, true);
            }

        }

        public void SetInitial()
        {

            // This is reactivated first, so SetInitial also brings back a circle that was switched
            // off after a game over.
            gameObject.SetActive(true);

            animator.SetBool(gameManager.strIsScaleDown, false);
            animator.SetBool(gameManager.strIsToTransparent, false);
            circleDown.gameObject.SetActive(true);
            circleUp.gameObject.SetActive(true);
            circle4Anim.SetActive(false);

            transform.localScale = circleInitScale;
            CtrlColliders(true);
        }
        public void CirleColorChange()
        {
                if (circleDownSpriteR.color == gameManager.generalColor)
                {
                    // Random.Range with int bounds excludes the upper bound, so i is 1, 2 or 3,
                    // and a repaint is scheduled with a one-in-three chance.
                    int i = Random.Range(1, 4);
                    if (i == 3)
                    {
                        colorCtrl.OneCirclePaint(gameObject);
                    }
                        
                    }

                else if (circleDownSpriteR.color != gameManager.generalColor)
                {
                    // A circle whose colour differs from the shared colour passes that colour to
                    // the whole scene, and PaintAll also updates generalColor.
                    colorCtrl.PaintAll(circleDownSpriteR.color);
                }
            }
    }

}
