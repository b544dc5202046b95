/*
 * Rolls a pickup's reward, shows it as a floating coloured label with a sprite, and applies it to
 * the player. One of SetItem, SetMoneyItem or SetCityItem fills type, amount, text, colour and
 * sprite; SetEnable(true) then plays a rise-and-fade whose completion calls GetItem. GetItem hides
 * the item and sends the amount to the player controller's capping Update methods, or to the game
 * controller for coins and stage items. Regular amounts scale with the player model's stats, so
 * those must be set before rolling.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Model_Item : MonoBehaviour
{
    public GameObject target;
    public ItemType type;
    public int amount;
    public Text textItem;
    public Sprite[] foodTextures = null;
    public Sprite[] itemTextures;
    public Sprite[] stageItemTextures;
    public SpriteRenderer textureItem;
    public Color colorText;

    int depth;
    Transform myTransform;

    void Awake()
    {
        // Caches the transform for the tweens and child lookups in SetEnable.
        myTransform = transform;
    }

    public void SetEnable(bool _enable)
    {
        if (_enable)
        {
            // Zero-duration tweens snap the item back to local y 0 and full alpha, so each enable
            // starts from the same look.
            myTransform.DOLocalMoveY(0, 0);
            myTransform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1, 0);
            textItem.DOFade(1, 0);
            // Sorting follows screen height: a target at y 2.5 gives depth -25 and sortingOrder
            // -24, so lower targets draw in front.
            depth = (int)(target.transform.position.y * -10);
            textureItem.sortingOrder = depth + 1;

            // The label rises 2 units over 1 s after a 0.1 s delay and then awards the item; the
            // fades run from 0.5 s to 2 s, but GetItem disables both renderers at 1.1 s.
            myTransform.DOLocalMoveY(2, 1).SetDelay(0.1f).OnComplete(delegate
            {
                GetItem();
            });
            myTransform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 1.5f).SetDelay(0.5f);
            textItem.DOFade(0, 1.5f).SetDelay(0.5f);
        }
        GetComponent<Collider2D>().enabled = _enable;
        textItem.enabled = _enable;
        textureItem.enabled = _enable;
    }

    public void SetMoneyItem()
    {
        type = ItemType.Coin;
        int centerValue = Controller_Game.Instance.mgrEnermy.perGold;
        // Integer Random.Range excludes the maximum: perGold 100 gives Range(90, 110), so 90 to
        // 109.
        amount = Random.Range((int)(centerValue * 0.9f), (int)(centerValue * 1.1f));
        textItem.text = "MONEY +" + amount.ToString();
        colorText = new Color32(185, 218, 147, 255);

        textureItem.sprite = itemTextures[(int)type];
        textItem.color = colorText;
    }


    public void SetCityItem()
    {
        type = ItemType.StageItem;
        amount = Controller_Game.Instance.GenerateStageItemIndex();
        // Index 0 reads ITEM 01.
        textItem.text = "ITEM 0" + (amount + 1).ToString();
        colorText = new Color32(104, 104, 255, 255);

        textureItem.sprite = stageItemTextures[amount];
        textItem.color = colorText;
    }

    public void SetItem()
    {
        Model_Player player = Controller_Game.Instance.player.model;

        if (Controller_Game.Instance.mgrEnermy.bCityItem && !Controller_Game.Instance.bDropCityItem && Random.value <= 0.3f)
        {
            type = ItemType.StageItem;
            amount = Controller_Game.Instance.GenerateStageItemIndex();
            textItem.text = "ITEM 0" + (amount + 1).ToString();
            colorText = new Color32(104, 104, 255, 255);

            textureItem.sprite = stageItemTextures[amount];
            textItem.color = colorText;
        }
        else
        {
            // Only the first four ItemType values can come out here, because 4 is excluded.
            type = (ItemType)Random.Range(0, 4);
            if (type == ItemType.Bullet)
            {
                // addMagazine 10 gives 10 to 19 bullets.
                amount = Random.Range(player.addMagazine, (int)(player.addMagazine * 2.0f));
                textItem.text = "BULLET +" + amount.ToString();
                colorText = new Color32(255, 31, 67, 255);
            }
            else if (type == ItemType.Food)
            {
                // totalHunger 200 gives 10 to 19 food.
                amount = Random.Range((int)(player.totalHunger * 0.05f), (int)(player.totalHunger * 0.1f));
                textItem.text = "FOOD +" + amount.ToString();
                colorText = new Color32(255, 205, 0, 255);
            }
            else if (type == ItemType.Health)
            {
                // addHealth 50 gives 5 to 99 health.
                amount = Random.Range((int)(player.addHealth * 0.1f), player.addHealth * 2);
                textItem.text = "HEALTH +" + amount.ToString();
                colorText = new Color32(255, 31, 67, 255);
            }
            else if (type == ItemType.Armor)
            {
                // addArmor 5 gives 5 to 49 armor.
                amount = Random.Range(player.addArmor, player.addArmor * 10);
                textItem.text = "ARMOR +" + amount.ToString();
                colorText = new Color32(0, 107, 255, 255);
            }

            if (type != ItemType.Food)
            {
                textureItem.sprite = itemTextures[(int)type];
            }
            else
            {
                // Food uses a random sprite from foodTextures instead of the per-type sprite.
                textureItem.sprite = foodTextures[Random.Range(0, foodTextures.Length)];
            }

            textItem.color = colorText;
        }
    }

    public void GetItem()
    {
        // Hiding first turns off the collider, label and sprite before the reward is applied.
        SetEnable(false);

        if (type == ItemType.Bullet)
        {
            // Each stat branch adds amount to the current value and passes it through the
            // controller's Update method, which caps it at the maximum, so any excess is lost.
            int amountBullet = Controller_Game.Instance.player.model.countBullet;
            amountBullet += amount;
            Controller_Game.Instance.player.UpdateBullet(amountBullet);
            Controller_Game.Instance.player.model.PlayItemBullet();
            Controller_Game.Instance.player.model.CheckGun();
        }
        else if (type == ItemType.Health)
        {
            int amountHealth = Controller_Game.Instance.player.model.health;
            amountHealth += amount;
            Controller_Game.Instance.player.UpdateHealth(amountHealth);
            Controller_Game.Instance.player.model.PlayItemHealth();
        }
        else if (type == ItemType.Food)
        {
            int amountHunger = Controller_Game.Instance.player.model.hunger;
            amountHunger += amount;
            Controller_Game.Instance.player.UpdateHunger(amountHunger);
            Controller_Game.Instance.player.model.PlayItemFood();
        }
        else if (type == ItemType.Armor)
        {
            int amountArmor = Controller_Game.Instance.player.model.armor;
            amountArmor += amount;
            Controller_Game.Instance.player.UpdateArmor(amountArmor);
            Controller_Game.Instance.player.model.PlayItemArmor();
        }
        else if (type == ItemType.Coin)
        {
            // Coins and stage items go to the game controller instead of the player controller.
            Controller_Game.Instance.AddCoin(amount);
            Controller_Game.Instance.player.model.PlayItemMoney();
        }
        else if (type == ItemType.StageItem)
        {
            Controller_Game.Instance.GetStageItem(amount);
            Controller_Game.Instance.player.model.PlayItemSpecial();
        }
    }
}
