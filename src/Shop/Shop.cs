/*
 * Hero shop shown as a scrolling grid. It builds one cell model per hero, tracks how many heroes
 * are unlocked, and unlocks them through store purchases or, for IDs 0 to 3, through an ad. Init
 * wires up grid and IAPManager events. Online it fetches products, and the first fetch result sets
 * the grid model; offline it builds the cells at once. Every unlock goes through BuyHero(model),
 * which saves, updates stats and view, and broadcasts HeroOpened.
 */
using System;
using System.Collections.Generic;

using Shop.IAP;

using UnityEngine;
using UnityEngine.UI;
using Shop;
using Localization;

namespace Shop
{
	[Serializable]
	public class Shop: MonoBehaviour
	{
        [SerializeField]
        private ScrollGrid _scrollGrid;
        [SerializeField]
        private Text _title;
        [SerializeField]
        private Text _counter;

        [SerializeField]
        private Button _iapButton;
        [SerializeField]
        private Text _iapButtonText;
        [SerializeField]
        private GameObject _iapButtonLoading;
        [SerializeField]
        private Image _iapButtonErrorConnection;

        [SerializeField]
        private Button _backButton;

        [SerializeField]
        private GraphicRaycaster _raycaster;

        [SerializeField]
        private ParticleSystem _particles;

		[SerializeField]
		private List<ItemInfo> _itemsInfo;

        /// <summary>
        /// Cell the grid last settled on; PlayButtonPressed and BuyHero() act on it, so
        /// ScrolledToItem must have run first.
        /// </summary>
        private ScrollGridCell.Model _pickedHero;
        
        public bool IsInited
        {
            get { return _isInited; }
            set { _isInited = value; }
        }
        public bool IsIAPInited
        {
            get;
            private set;
        }

        /// <summary>
        /// Created in InitCells; holds the unlocked and total hero counts and is sent with the
        /// HeroOpened message.
        /// </summary>
        public ShopStatInfo Stat
        {
            get;
            private set;
        }

        private SaveData _saveData;
        private bool _isInited = false;

        public ItemInfo GetItemInfo(int index)
        {
            // Indexes by list position, so callers that pass a hero ID rely on _itemsInfo being
            // ordered by ID.
            return _itemsInfo[index];
        }

        #region Init

        public void Init(List<Item> items)
        {
            // Once the cells exist, further calls return here.
            if (IsInited)
                return;

            _saveData = SimpleSingelton<SaveDataFile>.Instance.Data;

            _scrollGrid.ScrolledToItem += ScrolledToItem;
            _scrollGrid.StartScrolling += StartScrolling;
            IAPManager.OnPurchaseSuccesfull += PurchaseSuccess;
            IAPManager.OnPurchaseFailed += PurchaseError;

            bool isConnected = CheckInternet.IsConnectedToInternet;

            // Handles only the first fetch result; IsIAPInited makes later results return at once.
            IAPManager.OnItemsFetched += (_)=> {
                if (IsIAPInited)
                    return;
                
                int availableHeroesCount;
                _scrollGrid.Model = GenerateModel(items, out availableHeroesCount);

                // If the offline path already built the cells, only the grid model is replaced.
                if (!IsInited)
                    InitCells(items);

                IsIAPInited = true;
            };

            if (isConnected)
            {
                IAPManager.Fetch(_itemsInfo);
            }
            else
            {
                // Offline, the cells are built without store data; Open retries the fetch once a
                // connection exists.
                InitCells(items);
            }

        }

        /// <summary>
        /// Returns one model per item in the given order and counts the heroes already bought. It
        /// also shades each hero view: 0 for bought, 1 for locked.
        /// </summary>
        private List<ScrollGridCell.Model> GenerateModel(List<Item> items, out int availableHeroesCount)
        {
            var itemsModel = new List<ScrollGridCell.Model>();
            availableHeroesCount = 0;

            foreach (var item in items)
            {
                // Throws when an item has no matching info, which aborts the whole model build.
                var itemInfo = GetInfoForItemWithID(item.ItemID);

                if (itemInfo != null)
                {
                    var hasHero = _saveData.isHeroBoughtAt(item.ItemID);

                    itemsModel.Add(new ScrollGridCell.Model(itemInfo, item));
                    if (hasHero)
                        availableHeroesCount++;

                    item.HeroViewShop.Shadow(hasHero ? 0: 1);
                }
            }

            return itemsModel;
        }

        private void InitCells(List<Item> items)
        {
            int availableHeroesCount;
            var itemsModel = GenerateModel(items, out availableHeroesCount);
            // For example, 3 bought heroes out of 12 items give Stat(3, 12).
            Stat = new ShopStatInfo(availableHeroesCount, items.Count);

            _scrollGrid.InitWithItems(itemsModel);
            UpdateCounter();

            IsInited = true;
        }

        private void UpdateCounter()
        {
            // Reads the bought count from the save data rather than from Stat, for example 3 / 12.
            _counter.text = string.Format("{0} / {1}", _saveData.CountBoughtHeroes, Stat.TotalItems);
        }

        #endregion Init

        #region View methods

        public void Open()
        {
            // Retries the store fetch when Init ran offline or no fetch result has been handled
            // yet.
            if (CheckInternet.IsConnectedToInternet && !IsIAPInited)
            {
                IAPManager.Fetch(_itemsInfo);
            }

            gameObject.SetActive(true);
        }

        public void OpenAndSelectElement(int index, bool isEnableBack)
        {
            // Resumes time so the grid and its animations run even if the game was paused.
            Time.timeScale = 1;
            _iapButtonLoading.SetActive(false);
            _iapButtonErrorConnection.enabled = false;

            UpdateCounter();

            _backButton.gameObject.SetActive(isEnableBack);

            _scrollGrid.ShowCellAtIndex(index, false);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        private void StartScrolling()
        {
            // Title and button stay hidden while the grid moves and return in ScrolledToItem when
            // it settles.
            _title.gameObject.SetActive(false);
            _iapButton.gameObject.SetActive(false);
        }

        private void ScrolledToItem(ScrollGridCell.Model item)
        {
            Debug.Log("#####: " + item.ID);
            _pickedHero = item;

            _title.gameObject.SetActive(true);
            _iapButton.gameObject.SetActive(true);

            _title.text = item.Name.TranslateAndDecorate();

            // Bought heroes skip this block and get the play label; unbought heroes return with
            // the unlock label set below.
            if (!_saveData.isHeroBoughtAt(item.ID))
            {
                var iapInfo = item.IAPInfo;

                if (iapInfo != null)
                {
                    _iapButtonText.text = iapInfo.FormattedPrice;
                    _iapButtonErrorConnection.enabled = false;
                }
                else
                {
                    _iapButtonText.text = string.Empty;
                    _iapButtonErrorConnection.enabled = true;
                }

                // 前4个免费，第5个开始 待解锁
                _iapButtonText.text = item.ID > 3 ? "待解锁" : "免费";
                _iapButtonErrorConnection.enabled = false;
                return;
            }
            _iapButtonErrorConnection.enabled = false;
            _iapButtonText.text = "shop_play".TranslateAndDecorate();
        }

        private ItemInfo GetInfoForItemWithID(int itemID)
        {
            // Linear search by ID; if IDs repeat, the first match wins.
            var info = _itemsInfo.Find(i => i.ItemId == itemID);

            if (info == null)
            {
                throw new Exception(string.Format("Can't find info for item with id {0}", itemID));
            }

            return info;
        }
        #endregion View methods

        #region Purchase
        private void UpdateUIPurchaseEnded()
        {
            // Undoes the lock applied in PlayButtonPressed, whatever the outcome.
            SetUIActive(true);
            _iapButtonText.enabled = true;
            _iapButtonLoading.SetActive(false);
        }

        private void PurchaseSuccess (IAPInfo iap)
        {
            Messenger.Broadcast(ShopEvents.HeroBought, iap);
            // Unlocks the cell whose fetched product identifier matches the purchased one.
            BuyHero(iap.ProductIdentifier);

            UpdateUIPurchaseEnded();

            UpdateCounter();
        }

        private void PurchaseError (IAPInfo iap)
        {
            UpdateUIPurchaseEnded();
        }

        private void SetUIActive(bool active)
        {
            _iapButton.interactable = active;
            _backButton.interactable = active;
            // Disabling the raycaster blocks every click on this canvas while an unlock is in
            // progress.
            _raycaster.enabled = active;
        }

        public void PlayButtonPressed()
        {
            // For a bought hero, the game starts with it and no unlock happens.
            if (_saveData.isHeroBoughtAt(_pickedHero.ID))
            {
                Messenger.Broadcast(ShopEvents.ItemPickedAndPlay, _pickedHero.ID);
                return;
            }

            // Locked heroes above ID 3 have no unlock path here, so the press does nothing.
            if (_pickedHero.ID > 3)
            {
                return;
            }

            _iapButtonText.enabled = false;
            _iapButtonLoading.SetActive(true);
            SetUIActive(false);
            // The UI stays locked until the ad callback runs; a false result leaves the hero
            // locked.
            MyAdsManager.Instance.ShowAds(AdsPlace.Default, result => {


                if (result)
                {
                    BuyHero(_pickedHero);
                    UpdateCounter();
                }

                UpdateUIPurchaseEnded();
            });
        }

        private ScrollGridCell.Model BuyHero(string iapID)
        {
            Debug.Log($"Shoping start BuyHero: {iapID}");

            // Cells without IAPInfo never match; when nothing matches, null is returned.
            var itemIdx = _scrollGrid.Model.Find(item =>
            {
                var iap = item.IAPInfo;

                return iap != null && iap.ProductIdentifier == iapID;
            });

            if (itemIdx!=null)
            {
                Debug.Log($"Shoping can in BuyHero: {iapID}");
                BuyHero(itemIdx);
            }
            else
            {
                Debug.LogWarning($"Shoping dont have model in BuyHero: {iapID}");
            }

            return itemIdx;
        }

        private void BuyHero(ScrollGridCell.Model model)
        {
            // Prevents a second unlock from repeating the save, the effects and the broadcast.
            if (_saveData.isHeroBoughtAt(model.ID))
                return;

            var modelName = GetItemInfo(model.ID).IapID;
            // An IapID without "_madaces" is the hero name as a whole.
            var markerIndex = modelName.IndexOf("_madaces");
            // For example, abc_madaces_01 gives abc.
            var heroName = markerIndex < 0 ? modelName : modelName.Substring(0, markerIndex);

            _saveData.HeroBuyAt(model.ID);
            SimpleSingelton<SaveDataFile>.Instance.Save();
            Stat.AvailableItems++;

            model.HeroViewShop.Shadow((0));
            _particles.Play();

            _scrollGrid.CurrentCell.ChangeState(true, true);
            // Only the cell in view switches to the play label; unlocking any other cell leaves
            // the button text alone.
            if (_pickedHero == model)
            {
                _iapButtonText.text = "shop_play".TranslateAndDecorate();
            }

            // Re-reads the count from the save data so Stat matches the saved number of bought
            // heroes.
            Stat.AvailableItems = _saveData.CountBoughtHeroes;
            // Listeners receive the hero ID and the updated stats.
            Messenger.Broadcast(ShopEvents.HeroOpened, model.ID, Stat);

            AudioManager.Instance.Sounds.ShopBuy.Play(false);
        }

        private void BuyHero()
        {
            BuyHero(_pickedHero);
            // Refreshes the title and button for the hero just unlocked.
            ScrolledToItem(_pickedHero);
        }


        #endregion Purchase

        [Serializable]
        public class ItemInfo
        {
			[SerializeField]
			private int _itemId;
			[SerializeField]
			private string _name;
            [SerializeField]
            private string _iapID;

			public ItemInfo(int itemId, string name, string iapID)
			{
				_itemId = itemId;
				_name = name;
                _iapID = iapID;
			}

            public string Name
			{
				get { return _name; } 
			}

			public int ItemId
			{
				get { return _itemId; } 
			}

            public string IapID
			{
                get { return _iapID; } 
            } 

            /// <summary>
            /// Runtime-only store data. Unity does not serialize properties, so it stays null until
            /// assigned; ScrolledToItem and BuyHero(string) both check for that.
            /// </summary>
            public IAPInfo IAPInfo
			{
				get;
				set;
			}
        }

        public class Item
        {
            /// <summary>
            /// The hero object must carry a HeroViewShop, because model building and unlocking call
            /// Shadow on it.
            /// </summary>
            public Item(GameObject hero, int itemID)
            {
                Hero = hero;
                ItemID = itemID;
                HeroViewShop = hero.GetComponent<HeroViewShop>();
            }

            public GameObject Hero
            {
                get; private set;
            }

            public int ItemID
            {
                get; private set;
            }

            public HeroViewShop HeroViewShop
            {
                get;private set;
            }
        }
	}
}
