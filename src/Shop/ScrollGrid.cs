/*
 * Horizontal carousel that lays out one cell per model entry inside a generated content rect.
 * Empty padding slots on each side let the first and last items reach the middle of the view.
 * InitWithItems must run after Awake and before any drag or ShowCellAtIndex, because it sizes the
 * view, builds the content and fills _cells. _cells and _model share the index held in
 * _selectedElement. Dragging more than half an item's step clears the highlight. Releasing starts
 * a coroutine that waits for fast flings to slow down, rounds to the nearest item, highlights it,
 * raises ScrolledToItem and eases toward it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;
using System;

namespace Shop
{
	[RequireComponent(typeof(RectTransform), typeof(ScrollRect))]
	public class ScrollGrid : UIBehaviour, IBeginDragHandler, IEndDragHandler
	{
		[SerializeField]
		private Camera CameraMain;
		[SerializeField]
		private int _elementsOnScreen;
		[SerializeField]
		private RectTransform _contentElementTransform;

		public event Action StartScrolling;
		public event Action<ScrollGridCell.Model> ScrolledToItem;

		public List<ScrollGridCell.Model> Model {
			get { return _model; }
			set { _model = value; }
		}
		public ScrollGridCell CurrentCell
		{
			// Valid only after InitWithItems has filled _cells.
			get { return _cells[_selectedElement]; }
		}

		
		#region Private Variables
		private ScrollRect _scrollRect;
		private RectTransform _transform;
		private RectTransform _contentTransform;

		private Size  _contentElementSize;
		private int _paddingElements;

		private List<ScrollGridCell> _cells = new List<ScrollGridCell>();
		private List<ScrollGridCell.Model> _model = new List<ScrollGridCell.Model>();

		private bool _isDragging = false;
		/// <summary>
		/// Normalized scroll distance for one item, used by Update to detect a half-item drag.
		/// </summary>
		private float _percentPerElement;
		private float _startOffset;
		private int _selectedElement;
		private Coroutine _curentCoroutine;
		private WaitForEndOfFrame wait;
		#endregion

		#region Unity Methtods
		protected override void Awake()
		{
			base.Awake();
			CacheComponents();
			wait = new WaitForEndOfFrame();
		}
		#endregion

		#region Private Methods
		private void InstantinateElements(int elements)
		{
			// Width covers the items plus padding slots on both sides. Example: 11 items with
			// _elementsOnScreen 3 gives padding 1, so 13 element widths.
			_contentTransform.sizeDelta = new Vector2(_contentElementSize.Width * (elements + _paddingElements * 2), 0);

			// Slots start at _paddingElements, so cell k sits in slot k + padding while _cells[k]
			// still matches _model[k].
			for (int i = _paddingElements; i < elements + _paddingElements; ++i)
			{
				ScrollGridCell cell = InstantinateCellAtIndex(i);
				cell.UpdateUIWithData(_model[i - _paddingElements]);
				_cells.Add(cell);
			}
		}

		private ScrollGridCell InstantinateCellAtIndex(int i)
		{
			GameObject element = Instantiate(_contentElementTransform.gameObject);
			RectTransform elementTransform = element.GetComponent<RectTransform>();
			// SetParent keeps the world transform by default, so local scale is reset to one
			// afterwards.
			element.transform.SetParent(_contentTransform.transform);
			// Zero anchors and a bottom-left pivot make anchoredPosition.x equal to the slot's
			// left edge, and make sizeDelta the real size.
			elementTransform.anchorMax = Vector2.zero;
			elementTransform.anchorMin = Vector2.zero;
			elementTransform.pivot = Vector2.zero;
			element.transform.localScale = Vector3.one;
			elementTransform.anchoredPosition = new Vector2(_contentElementSize.Width * i, 0);
			elementTransform.sizeDelta = new Vector2(_contentElementSize.Width, _contentElementSize.Height);

			return element.GetComponent<ScrollGridCell>();
		}

		void Update()
		{
			//Высчитывает необходимый сдвиг при свайпе
			if (_isDragging && Math.Abs(_scrollRect.horizontalNormalizedPosition - _startOffset) >= _percentPerElement/2)
			{
				_isDragging = false;
				_cells[_selectedElement].ChangeState(false);
			}
		}
		#endregion

		#region Delegate Methods
		public void OnBeginDrag(PointerEventData eventData)
		{
			_isDragging = true;
			_startOffset = _scrollRect.horizontalNormalizedPosition;
			// Stops any running snap so it doesn't pull against the finger.
			if (_curentCoroutine != null)
			{
				StopCoroutine(_curentCoroutine);
				_curentCoroutine = null;
			}
			if (StartScrolling != null)
				StartScrolling();
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			_isDragging = false;
			_cells[_selectedElement].ChangeState(false);
			// Snaps over one second.
			_curentCoroutine = StartCoroutine(ScrollToPosition(1));
		}

		private void HighlightSelected(bool animated = true)
		{
			_cells[_selectedElement].ChangeState(true,animated);

			if (ScrolledToItem != null)
				ScrolledToItem(_model[_selectedElement]);
		}
		
		/// <summary>
		/// Turns a normalized position into an item index, stores it in _selectedElement and
		/// returns that index's exact position. With step 0.1, 0.37 has remainder 0.07 ≥ 0.05 and
		/// rounds up to index 4 (0.4), while 0.33 stays at 3. A negative scrollSide always rounds
		/// up, and a positive one always rounds down. Values outside the range clamp to the first
		/// or last item.
		/// </summary>
		private float RoundWithStep (float value, float step, int scrollSide)
		{
			float half = step / 2;
			int first = (int)((value / step));
			if (value - first * step >= half) {
				if(scrollSide <= 0)
					first++;
			} else {
				if(scrollSide <0)
					first++;
			}
			_selectedElement = Clamp (first, 0, _model.Count -1);
			return _selectedElement * step;
		}

		int Clamp (int value, int min, int max)
		{
			// Returns min when value ≤ min, max when value ≥ max, otherwise value.
			return value > min ? value < max ? value : max : min;
		}

		IEnumerator ScrollToPosition(float time)
		{
			//! важно высчитывать первым 
			Vector2 velocity	 = _scrollRect.velocity;
			// Fling speed must be sampled before waiting, because the loop below runs until
			// velocity has fallen to 750 or less.
			bool isKinetic	= Math.Abs(velocity.x) > 750f;
			while(Math.Abs(_scrollRect.velocity.x) > 750f)
			{
				yield return wait; 
			}
			// Step per item. For 11 items with 3 on screen and padding 1: 11 − 3 + 2 = 10, so each
			// item is 0.1 of the scroll range.
			int hidedElements = (_model.Count - _elementsOnScreen + _paddingElements*2);
			float percentPerElement = (float)(1 / (double)hidedElements);

			float currentOffset = _scrollRect.horizontalNormalizedPosition;

			float nextOffset = RoundWithStep (currentOffset, percentPerElement, isKinetic ? 0 : 0);
			// The highlight and ScrolledToItem fire as soon as the target is known, before the
			// easing movement.
			HighlightSelected ();
			float elapsedTime = 0;
			while (elapsedTime < time)
			{
				// Lerps from the current position each frame, so the motion eases out toward
				// nextOffset over `time` seconds.
				_scrollRect.horizontalNormalizedPosition = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, nextOffset, (elapsedTime / time));
				elapsedTime += Time.deltaTime;
				yield return wait;
			}
		}
		#endregion

		#region Public Methods
		public void ShowCellAtIndex(int index, bool animated = true)
		{
			//Highligts Cell with index
			int clampedIndex = Clamp(index, 0, _model.Count-1);
			// Asking for the current item does nothing, not even a re-highlight.
			if (clampedIndex == _selectedElement)
				return;
			
			if (_curentCoroutine != null)
			{
				StopCoroutine(_curentCoroutine);
				_curentCoroutine = null;
			}
			_cells[_selectedElement].ChangeState (false, false);
			int hidedElements = (_model.Count - _elementsOnScreen + _paddingElements*2);
			float percentPerElement = (float)(1 / (double)hidedElements);
			// Adding a tenth of a step shields the truncation in RoundWithStep from float error.
			// The remainder stays under half a step, so it lands exactly on clampedIndex. The
			// position jumps, and only the highlight may animate.
			_scrollRect.horizontalNormalizedPosition = RoundWithStep (percentPerElement * clampedIndex + percentPerElement * 0.1f, percentPerElement, 0);
			HighlightSelected (animated);
		}

		public void InitWithItems(List<ScrollGridCell.Model> items)
		{
			//Adds Cells from model
			_model = items;
			InitiaSetup();
			InstantinateElements(_model.Count);
			HighlightSelected(false);
		}

		private void CacheComponents()
		{
			_transform = GetComponent<RectTransform>();
			_scrollRect = GetComponent<ScrollRect>();
		}

		private void InitiaSetup()
		{
			//Делаем квадрат в котором будут видны только необходимые нам элементы
			_transform.sizeDelta = new Vector2(_transform.sizeDelta.y * CameraMain.aspect,
				                             _transform.sizeDelta.y);

			GameObject content = new GameObject("Content");
			content.transform.SetParent(this.gameObject.transform);

			_contentTransform = content.AddComponent<RectTransform>();
			// Left-edge pivot with vertical stretch, so the content grows to the right from x = 0
			// and fills the view's height.
			_contentTransform.pivot = new Vector2(0.0f, 0.5f);
			_contentTransform.anchorMin = Vector2.zero;
			_contentTransform.anchorMax = new Vector2(0.0f, 1.0f);
			_contentTransform.offsetMin = new Vector2(_contentTransform.offsetMin.x, 0.0f);
			_contentTransform.offsetMax = new Vector2(_contentTransform.offsetMax.x, 0.0f);
			_contentTransform.anchoredPosition = Vector2.zero;
			_contentTransform.localScale = Vector3.one;

			Size size = _transform.GetSize();
			// Each slot is a fraction of the view width, so exactly _elementsOnScreen cells are
			// visible at once.
			_contentElementSize = new Size(size.Width / _elementsOnScreen, size.Height);
			// Integer division: 3 on screen gives 1 slot of padding per side, and 4 gives 2.
			_paddingElements = _elementsOnScreen / 2;
			int hidedElements = (_model.Count - _elementsOnScreen + _paddingElements*2);
			_percentPerElement = (float)(1 / (double)hidedElements);
			_scrollRect.content = _contentTransform;
			_scrollRect.horizontal = true;
			_scrollRect.vertical = false;
		}
		#endregion
	}

	public struct Point
	{
		public Point(float x, float y)
			: this()
		{
			X = x;
			Y = y;
		}

		public float X { get; set; }
		public float Y { get; set; }

		public override string ToString()
		{
			return string.Format("[Point: X={0}, Y={1}]", X, Y);
		}

	}

	public struct Size
	{
		public Size(float width, float height)
			: this()
		{
			// Stores absolute values, so a negative sizeDelta still yields a positive size.
			Width = Math.Abs(width);
			Height = Math.Abs(height);
		}

		public float Height { get; set; }
		public float Width { get; set; }

		public override string ToString()
		{
			return string.Format("[Size: Height={0}, Width={1}]", Height, Width);
		}
	}


	public static class RectTransformExtensions
	{
		/// <summary>
		/// sizeDelta equals the real size only when the anchors coincide. With stretched anchors it
		/// is the difference from the parent.
		/// </summary>
		public static Size GetSize(this RectTransform _this)
		{
			Vector2 sizeDelta = _this.sizeDelta;
			return new Size(sizeDelta.x, sizeDelta.y);
		}
	}

}
