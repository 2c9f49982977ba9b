/*
 * Snaps a horizontal ScrollRect to whole pages, one page per child of its content. Awake measures
 * the page width and builds each page's snap offset; ending a drag jumps the content to the
 * nearest page, while the next/previous buttons and SetPosWithPage move it by page, and every move
 * updates LevelManager's page dots.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
[AddComponentMenu("UI/Extensions/Horizontal Scroll Snap")]
public class HorizontalScroll: MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    private ScrollRect _scrollRect;
    private RectTransform _containRectTrans;
    private int _pages = 0;
    private int _startPage = 1;
    public Button btnNext;
    public Button btnPrev;
    private int _currentPage = 0;
    private bool _left = false;
    private float _width;
    private List<Vector2> _positions = new List<Vector2>();
    private float _speed = 20;

    void Awake()
    {
        _scrollRect = GetComponent<ScrollRect>();
        _containRectTrans = _scrollRect.content;
        _pages = _containRectTrans.childCount;
        // Page width assumes children of equal width: content 1000 wide with 5 children gives 200,
        // so page i snaps to x = -200 * i.
        _width = _containRectTrans.rect.width/_pages;
        _left = false;
        _pages = _containRectTrans.childCount;
        if (_pages > 0) {
            for (int i = 0; i < _pages; i++)
            {
                _positions.Add(new Vector2(-i * _width, 0));
            }
        }
        btnNext.onClick.AddListener(() => {
            SetPosWithPage(1, false);
        });
         btnPrev.onClick.AddListener(() => {
            SetPosWithPage(-1, false);
        });
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _left = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Adding half a page before the int cast picks the nearest page: with width 100, x = -230
        // gives (230 + 50) / 100 = 2.8, so page 2; x = -260 gives 3.1, so page 3.
        _currentPage = (int)(-(_containRectTrans.anchoredPosition.x - _width/2) / _width);

        // Dragging past either end gives an index outside _positions, so it is clamped before
        // indexing.
        if(_currentPage >= _pages)
        {
            _currentPage = _pages - 1;
        }
        if(_currentPage < 0)
        {
            _currentPage = 0;
        }

        LevelManager.Instance.SetDot(_currentPage);
        _containRectTrans.anchoredPosition = _positions[_currentPage];
    print("Current page = " + _currentPage);
        _left = true;
    }

    public void SetPosWithPage(int idPage, bool isOverride = true)
    {
        // When isOverride is true, idPage is an absolute page; when false, it is a step, as the
        // buttons pass +1 and -1.
        if(isOverride)
            _currentPage = idPage;
        else
            _currentPage += idPage;

        _currentPage = Mathf.Clamp(_currentPage, 0, 9);
        btnPrev.interactable = _currentPage > 0;
        btnNext.interactable = _currentPage < 9;
        LevelManager.Instance.SetDot(_currentPage);
        _containRectTrans.anchoredPosition = _positions[_currentPage];
        print("Current page = " + _currentPage);
        _left = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
    }
}
