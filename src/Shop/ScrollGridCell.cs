/*
 * One carousel cell. It holds a Model describing a hero, moves the hero object under the cell's
 * container, shades it when not bought, and drives the Animator's "bought" and "highlighted"
 * parameters. ScrollGrid calls UpdateUIWithData once per cell, then ChangeState as the selection
 * moves. ChangeState does nothing until data is set. OnEnable reapplies the last highlight state
 * without animation, so the visuals match after the cell is reactivated.
 */
using UnityEngine;
using Shop.IAP;
using ItemInfo = Shop.Shop.ItemInfo;
using Item = Shop.Shop.Item;

namespace Shop
{
	public class ScrollGridCell : MonoBehaviour {
		
		#region Outlets
		[SerializeField]
		private GameObject _heroContainer;

		[SerializeField] private Vector3 _heroContainerNormalScale;
		[SerializeField] private Vector3 _heroContainerHighlightedScale;

		[SerializeField] private Vector3 _heroContainerNormalRotation;
		[SerializeField] private Vector3 _heroContainerHighlightedRotation;

		[SerializeField] 
		private Animator _highlightAnimationController;
		#endregion
		
		#region Nested Types
		
		public class Model
		{           
			public Model (string name, GameObject hero, HeroViewShop heroViewShop, int id, IAPInfo iapInfo)
			{
				Name = name;
				Hero = hero;
        		HeroViewShop = heroViewShop;
				ID = id;
				IAPInfo = iapInfo;
			}
			public Model (ItemInfo itemInfo, Item item) :this (itemInfo.Name, item.Hero, item.HeroViewShop, item.ItemID, itemInfo.IAPInfo)
			{
			}
			public string Name { get; set; }
			public GameObject Hero { get; set; }
            public HeroViewShop HeroViewShop { get; set; }

			public int ID {get; set; }
			public IAPInfo IAPInfo {get; set;}
			/// <summary>
			/// Read from saved data on every access, so a purchase shows on the next ChangeState
			/// without rebuilding the model.
			/// </summary>
			public bool IsBought {
				get {
					return SimpleSingelton<SaveDataFile>.Instance.Data.isHeroBoughtAt (ID);
				}
			}
			public override bool Equals (object obj)
			{

				if (obj == null)
					return false;
				if (ReferenceEquals (this, obj))
					return true;
				if (obj.GetType () != typeof(Model))
					return false;
				Model other = (Model)obj;

				// Compares bought status, name, hero reference and id. IAPInfo and HeroViewShop
				// are not compared.
				return IsBought == other.IsBought
                    && Name == other.Name
                    && Hero == other.Hero
					&& ID == other.ID;
			}
			public override int GetHashCode ()
			{
				return base.GetHashCode ();
			}
            
		}
		#endregion
		
		#region Private Variables
		private Model _data;
		private bool _highlighted = false;
		#endregion
		
		#region Public API
		public Model Data {
			get {
				return _data;
			}
		}
		
		public void UpdateUIWithData(ScrollGridCell.Model data)
		{
			// Reference comparison, since Model does not overload ==, so only the very same
			// instance is skipped.
			if (data == _data)
			{
				return;
			}

			_data = data;

            // SetParent keeps the world transform by default, so local position and scale are
            // saved first and restored to keep the hero's offset inside the container.
            Vector3 pos = _data.Hero.transform.localPosition;
            GameObject hero = _data.Hero;
            Vector3 scala = hero.transform.localScale;
			hero.transform.SetParent(_heroContainer.transform);
            hero.transform.localPosition = pos;
            hero.transform.localScale = scala;

            // Passes 0 for bought heroes and 1 otherwise.
            _data.HeroViewShop.Shadow( _data.IsBought ? 0 : 1);

			_heroContainer.transform.localScale = _heroContainerNormalScale;
			ChangeState(false);
		}
		#endregion
		public void ChangeState (bool highlighted, bool animated = true)
		{
			if(_data == null) {
				return;
			}
            _highlighted = highlighted;
            
            _highlightAnimationController.SetBool("bought", _data.IsBought);
			if(_data.IsBought)
            {            
                // Only bought heroes have their own animation toggled with the highlight.
                _data.HeroViewShop.Animator = highlighted;
			}
			if(animated) 
            {
				_highlightAnimationController.SetBool("highlighted", _highlighted);
			}
            else
            {
				_highlightAnimationController.SetBool("highlighted", _highlighted);
				// Jumps layer 0 straight to the start of the target state, so no transition plays.
				_highlightAnimationController.Play(!_highlighted ? "Idle" : "HighlightingHero", 0, 0);
			}
		}

		void OnEnable ()
		{
            ChangeState (_highlighted, false);
		}
	}
}
