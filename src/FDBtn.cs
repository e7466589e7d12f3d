/*
 * Sends a pointer click to one of three UnityEvents, chosen by which mouse button was pressed:
 * left, right or middle. Start adds a private listener to each, but those listeners have empty
 * bodies, so only listeners added elsewhere do anything.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class FDBtn : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent leftClick;
    public UnityEvent middleClick;
    public UnityEvent rightClick;
    public int Index;


    void Start()
    {
        leftClick.AddListener(ButtonLeftClick);
        rightClick.AddListener(ButtonRightClick);
        middleClick.AddListener(ButtonMiddleClick);
    }



    /// <summary>
    /// The button checks are separate ifs, but a click has only one button, so at most one event
    /// fires.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // 检测按钮是否被左键点击了
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            leftClick.Invoke();
        }

        // 检测按钮是否被右键点击了
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            rightClick.Invoke();
        }

        // 检测按钮是否被中键点击了
        if (eventData.button == PointerEventData.InputButton.Middle)
        {
            middleClick.Invoke();
        }
    }

    private void ButtonLeftClick()
    {
    }

    private void ButtonRightClick()
    {
    }

    private void ButtonMiddleClick()
    {
    }
}
