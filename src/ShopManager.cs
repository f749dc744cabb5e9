/*
 * Turns the heroes list into shop items, using each hero's array position as its item ID, and
 * passes them to the shop's Init once InitHero has prepared the list.
 */
using System.Collections.Generic;
using UnityEngine;
using Shop;

public class ShopManager : MonoBehaviour
{
    public Shop.Shop ShopModul;
    public HeroesShop ShopHeroes;
        
    public void Init()
    {
        ShopHeroes.InitHero();

        var itemsList = new List<Shop.Shop.Item>(ShopHeroes.Heroes.Length);

        for (int i = 0; i < ShopHeroes.Heroes.Length; i++)
        {
            itemsList.Add(new Shop.Shop.Item(ShopHeroes.Heroes[i], i));
        }
        ShopModul.Init(itemsList);
    }
}
