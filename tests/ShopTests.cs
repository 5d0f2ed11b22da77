/*
 * Drives the store, the first-purchase gift, daily free coins, the achievements dialog and the
 * garage widgets through scripted taps. The tests check saved counts, label text and widget
 * transforms. Payments succeed or fail according to AdPayCallback.Paid and are logged per item as
 * paid or unpaid. When coins run short, a coin pack is offered, and paying for it also completes
 * the original purchase. Each test launches to the menu, where counts start at 2000 coins and 3
 * N2O.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    [Fact]
    public void BuyingWithCoinsAndLackingCoins()
    {
        LaunchToMenu();
        // Goods3 trades 1000 coins for 5 N2O, so 2000 coins and 3 N2O become 1000 and 8. The title
        // bar and toast update, and the store closes after the purchase.
        Run("tap btnCoin", "tap Goods3");
        Assert.Equal((1000, 8), (GameSettings.CountCoin, GameSettings.CountN2O));
        Assert.Equal(("1000", "8"), (Text("btnCoin"), Text("btnN2O")));
        Assert.True(Logged("Toast: You got 5 N2O."));
        Assert.False(GameData.IS_STORE_OPEN);
        // Goods4 costs 3500 coins but only 1000 remain, so the dialog offers the 5000-coin pack.
        // Because that payment fails, cancelling leaves both counts unchanged.
        Run("tap btnCoin", "tap Goods4");
        Assert.Equal("Not enough coins", Text("labelTitle"));
        Assert.Equal("20 N2O\n3500 coins needed. Buy 5000 coins for $1.99?", Text("labelDetail"));
        Run("tap btnConfirm");
        Assert.True(Logged("[pay] item 0 unpaid"));
        Assert.Equal("Purchase failed", Text("labelTitle"));
        Run("tap btnCancel");
        Assert.Null(Find("labelTitle"));
        Assert.Equal((1000, 8), (GameSettings.CountCoin, GameSettings.CountN2O));
        string got = "none";
        // A null buy info sends a null message to the callback, overwriting the "none" sentinel. A
        // direct buy with null callbacks still takes 1000 coins for 5 N2O, turning 1000 and 8 into
        // 0 and 13.
        BuyInfoModel.Buy(null, null, msg => got = msg);
        Assert.Null(got);
        BuyInfoModel.Buy(ShopInfoManager.GetShopInfoByShopType(ShopInfoManager.ShopType.SHOP_N2O.ToString())[0].BuyInfo, null, null);
        Assert.Equal((0, 13), (GameSettings.CountCoin, GameSettings.CountN2O));
    }

    [Fact]
    public void CancelledCarPurchaseCanBeBoughtThroughACoinPack()
    {
        LaunchToMenu();
        // The second garage car is locked and costs 8000 coins, so the 20000-coin pack is offered.
        Run("tap btnGarage", "tap btnNext", "tap btnBuy");
        Assert.Equal("Buy Tesla\n8000 coins needed. Buy 20000 coins for $4.99?", Text("labelDetail"));
        // Cancelling and tapping buy again must reopen the offer, so a cancelled purchase can be
        // retried.
        Run("tap btnCancel", "tap btnBuy");
        Assert.Equal("Not enough coins", Text("labelTitle"));
        AdPayCallback.Paid = true;
        Run("tap btnConfirm");
        Assert.True(Logged("[pay] item 1 paid"));
        Assert.False(CarInfoManager.GetCurrentCarInfo().IsLocked);
        // 2000 plus the 20000-coin pack minus the 8000-coin car leaves 14000 coins.
        Assert.Equal(14000, GameSettings.CountCoin);
        Assert.Equal("14000", Text("btnCoin"));
        Assert.NotNull(Find("btnStart"));
        Assert.Null(Find("labelTitle"));
    }

    [Fact]
    public void GiftInRealMoney()
    {
        LaunchToMenu();
        // The first-purchase gift is shop item 73. Unpaid, it shows a failure with code 0 and
        // stays not got. Paid, it adds 20000 coins and its button disappears.
        Run("tap btnGiftFirst", "tap btnConfirm");
        Assert.True(Logged("[pay] item 73 unpaid"));
        Assert.Equal("Payment failed", Text("labelTitle"));
        Assert.Equal("20000 coins was not paid (code 0).", Text("labelDetail"));
        Run("tap btnCancel");
        Assert.Equal(2000, GameSettings.CountCoin);
        Assert.False(ShopInfoData.datas[73].IsGot);
        AdPayCallback.Paid = true;
        Run("tap btnGiftFirst", "tap btnConfirm");
        Assert.Equal(22000, GameSettings.CountCoin);
        Assert.Equal("22000", Text("btnCoin"));
        Assert.Null(Find("btnGiftFirst"));
    }

    [Fact]
    public void TitleBarOpensAndClosesTheStore()
    {
        LaunchToMenu();
        Assert.Equal(("2000", "3", "0"), (Text("btnCoin"), Text("btnN2O"), Text("btnArchivement")));
        // Both title-bar counters toggle the same store panel, which is scaled to one when open
        // and to zero when closed.
        Run("tap btnN2O");
        Transform store = Find("PanelStore").transform;
        Assert.True(GameData.IS_STORE_OPEN);
        Assert.Equal(Vector3.one, store.localScale);
        // The first three goods are coin packs sold for money, and the last two are N2O packs sold
        // for coins, in that order.
        Assert.Equal("5000 coins $1.99,20000 coins $4.99,60000 coins $9.99,5 N2O 1000 coins,20 N2O 3500 coins",
            string.Join(",", Enumerable.Range(0, 5).Select(i => Text("Goods" + i + "/labelName") + " " + Text("Goods" + i + "/labelPrice"))));
        Run("tap btnN2O");
        Assert.False(GameData.IS_STORE_OPEN);
        Assert.Equal(Vector3.zero, store.localScale);
        Run("tap btnCoin");
        Assert.True(GameData.IS_STORE_OPEN);
        Run("tap btnCloseShop");
        Assert.False(GameData.IS_STORE_OPEN);
        Assert.Equal(Vector3.zero, store.localScale);
        Vector3 rest = store.localPosition;
        // Moving PosInit 100 units down shows that the closed panel returns to PosInit and the
        // reopened panel returns to its resting spot.
        store.GetComponent<SwitchScaleWidget>().PosInit = rest + new Vector3(0, -100, 0);
        Run("tap btnCoin", "tap btnCloseShop");
        Assert.Equal(rest + new Vector3(0, -100, 0), store.localPosition);
        Run("tap btnCoin");
        Assert.Equal(rest, store.localPosition);
    }

    [Fact]
    public void TheFreeCoinsRowIsInTheStore()
    {
        LaunchToMenu();
        // The close button exists only while the store is open, and a free-coin tap outside the
        // store opens no dialog. Inside the store, the free-coin row starts at 1500.
        Assert.Null(Find("btnCloseShop"));
        Run("tap btnDailyFreeCoin");
        Assert.Null(Find("labelDetail"));
        Run("tap btnCoin");
        Assert.Equal("1500", Text("PanelStore/labelShopFreeCoins0"));
        Assert.NotNull(Find("PanelStore/btnDailyFreeCoin"));
    }

    [Fact]
    public void AClosedStoreCannotBeTapped()
    {
        LaunchToMenu();
        // Tapping Goods3 after closing the store finds no goods and buys nothing, so N2O stays at
        // 3.
        Run("tap btnCoin", "tap btnCloseShop", "tap Goods3");
        Assert.Null(Find("Goods3"));
        Assert.Equal(3, GameSettings.CountN2O);
    }

    [Fact]
    public void DailyFreeCoinsStepUpThenStopUntilTheNextDay()
    {
        LaunchToMenu();
        Run("tap btnCoin");
        int coins = 2000;
        // Each daily claim pays 500 more than the last (1500, 2000, 2500), and the claims left
        // drop from 2 to 0, adding 6000 coins to the starting 2000.
        foreach ((int reward, int left) in new[] { (1500, 2), (2000, 1), (2500, 0) })
        {
            Run("tap btnDailyFreeCoin");
            Assert.Equal("Watch a video to get " + reward + " coins?", Text("labelDetail"));
            Run("tap btnConfirm");
            coins += reward;
            Assert.Equal((coins, left), (GameSettings.CountCoin, GameSettings.DailyFreeCoinsCount));
            Assert.Equal(coins.ToString(), Text("btnCoin"));
        }
        // With no claims left, the button turns gray and tapping it opens no dialog.
        Assert.Equal("BgShopVideoGray", Find("btnDailyFreeCoin").GetComponent<LabelButtonWidget>().imgBG.spriteName);
        Run("tap btnCloseShop", "tap btnCoin", "tap btnDailyFreeCoin");
        Assert.Null(Find("labelDetail"));
        // Backdating the sign-in date by a day and relaunching resets the claims. The first
        // confirm answers a dialog shown at launch, after which the reward is back to 1500.
        GameSettings.SignInDataTime = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        Launch();
        Run("tap btnConfirm", "tap btnCoin", "tap btnDailyFreeCoin");
        Assert.Equal("Watch a video to get 1500 coins?", Text("labelDetail"));
    }

    [Fact]
    public void AchievementsDialogOpensAndCloses()
    {
        LaunchToMenu();
        // The achievements dialog has no cancel button, and its list starts with Rookie at zero.
        Run("tap btnArchivement");
        Assert.Equal("Achievements: skill points 0", Text("labelTitle"));
        Assert.StartsWith("> Rookie 0", Text("labelDetail"));
        Assert.Null(Find("btnCancel"));
        Run("tap btnConfirm");
        Assert.Null(Find("labelTitle"));
    }

    [Fact]
    public void BackClosesOnlyTheDialog()
    {
        LaunchToMenu();
        // Back closes the free-N2O dialog without granting N2O and also closes the achievements
        // dialog, leaving the garage car view open each time.
        Run("tap btnGarage", "tap btnFreeN2O", "back");
        Assert.Null(Find("labelTitle"));
        Assert.Equal(3, GameSettings.CountN2O);
        Assert.NotNull(Find("ViewCar"));
        Run("tap btnArchivement", "back");
        Assert.Null(Find("labelTitle"));
        Assert.NotNull(Find("ViewCar"));
    }

    [Fact]
    public void GaragePanelsSlideAndBarsShowLevels()
    {
        LaunchToMenu();
        Run("tap btnGarage");
        Transform left = Find("panelLeft").transform, right = Find("panelRight").transform;
        // Both panels sit at the origin while the garage is open.
        Assert.Equal((Vector3.zero, Vector3.zero), (left.localPosition, right.localPosition));
        foreach (string bar in new[] { "barSpeed", "barAccele" })
        {
            ProgressDisperseWidget widget = Find(bar).GetComponent<ProgressDisperseWidget>();
            UISprite[] segments = widget.parentProgress.GetComponentsInChildren<UISprite>();
            // Each bar lays out six segments 50 units apart, and at level 1 exactly one of them
            // uses the foreground sprite.
            Assert.Equal(new float[] { 0, 50, 100, 150, 200, 250 }, segments.Select(s => s.transform.localPosition.x));
            Assert.Single(segments, s => s.spriteName == widget.imgForeground);
            Assert.Equal("Lv 1", Text(bar + "/labelValue"));
        }
        // One upgrade raises both bars to level 2, so the speed bar shows two foreground segments.
        Run("tap btnUpgrade");
        ProgressDisperseWidget speed = Find("barSpeed").GetComponent<ProgressDisperseWidget>();
        Assert.Equal(2, speed.parentProgress.GetComponentsInChildren<UISprite>().Count(s => s.spriteName == speed.imgForeground));
        Assert.Equal(("Lv 2", "Lv 2"), (Text("barSpeed/labelValue"), Text("barAccele/labelValue")));
        Run("back");
        // Going back moves the panels to 350 units left and right; the positions are rounded
        // before comparison.
        Assert.Equal((-350f, 350f), ((float)System.Math.Round(left.localPosition.x), (float)System.Math.Round(right.localPosition.x)));
    }
}
