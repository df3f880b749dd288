/*
 * Exercises the lobby's shop, payments, VIP prize, mart, exchange shop, gift codes, mail, bag,
 * profile, friends and rank, each from a fresh Host.ToLobby. Three helpers carry the shared steps:
 * buying diamonds through the shop and its confirm alert, handing in a pay result as the native
 * side would, and waiting for the mail list. A second player, angler, works on the server directly
 * through Ask, either to set up requests or to check what the lobby's actions did to its data. The
 * asserts work from a start of 10000 coin, 100 diamonds and two TORPEDO_1.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The lobby's features, through the lobby's windows against the server stand-in.
public class LobbyTests
{
	/// <summary>Buys the diamond goods of this index in the shop, confirmed; gives the order sent.</summary>
	static string BuyDiamonds(int index)
	{
		Scenes.LobbyWindows.OpenShopDiamond();
		Player.Step();
		UICamera.Notify(Scenes.LobbyWindows.windowShop.diamondItems[index].gameObject, "OnClick", null);
		// Diamonds are bought with coin, so a confirm alert comes first, and OnAction accepts it.
		Assert.Equal("确定使用金币购买钻石吗？", Host.Alerted());
		GameCenter.ALERT.OnAction();
		// The order id is read back from the order message the server received.
		return Host.Sent("evrotix_order")["order"];
	}

	/// <summary>The pay platform's result for an order, as the native side hands it to IntentControl.</summary>
	static void PayResult(string order, int result)
	{
		// The JSON carries the order, the platform's result code and an empty error text; the
		// tests below send 0 and -5.
		Object.FindObjectOfType<IntentControl>().OnMessagePayMoneyResult("{\"payOrder\":\"" + order + "\",\"result\":" + result + ",\"errorText\":\"\"}");
	}

	/// <summary>The mail window, once the mail list has come (with this many mails).</summary>
	internal static WindowMail Mail(int count = 1)
	{
		// Only the list's arrival is waited for; the window itself is returned as is.
		Host.Until(() => GameCenter.NowUserMailList.Count >= count, "the mail list did not come");
		return Scenes.LobbyWindows.windowMail;
	}

	#region shop and recharge, VIP prizes
	[Fact]
	public void ShopShowsDiamondGoodsAndABuyPlacesAnOrderThatStaysUnpaid()
	{
		Host.ToLobby();
		WindowShop shop = Scenes.LobbyWindows.windowShop;

		Scenes.LobbyWindows.OpenShopDiamond();
		Assert.True(shop.gameObject.activeSelf && shop.toggleDiamond.value);
		Assert.Equal("50钻石", shop.diamondItems[1].valueLabel.text);
		// The price is shown in coin: 50 diamonds times the coin cost of one.
		Assert.Equal((50 * GameCenter.PreDiamondCostCoin).ToString(), shop.diamondItems[1].rmbLabel.text);

		string order = BuyDiamonds(1);

		var sent = Host.Sent("evrotix_order");
		// The order carries the goods' value of 50 along with the buy and platform types, compared
		// as the codes they are.
		Assert.Equal(new[] { "50", "2", "6" }, new[] { sent["buy_rmb"], sent["buy_type"], sent["plat_type"] });
		Host.Until(() => !Scenes.LobbyWindows.IsOnLoading(), "the order was not answered");
		// Half a second after the answer gives any delivery time to arrive; the diamonds staying
		// at 100 show that an order alone pays nothing.
		Player.Run(0.5f);
		Assert.Equal(100, GameCenter.NowUser.diamond);
	}

	[Fact]
	public void AnOrderIsDeliveredOnlyOncePaidAndLeavesTheCheckListThen()
	{
		Host.ToLobby();
		string order = BuyDiamonds(1);

		PayResult(order, 0);   // the pay platform says done; the server has no payment
		Host.Sent("evrotix_buy");
		// While unpaid, the order stays on the check list after the buy check is sent.
		Host.Until(() => GameCenter.NowOrderCheckList.Any(o => o.order == order), "the unpaid order is not kept for checking");
		Player.Run(0.5f);
		Assert.Equal(100, GameCenter.NowUser.diamond);
		Assert.Equal(0, GameCenter.NowUser.vipLevel);

		// Once the server records the payment, even a -5 result delivers: delivery follows the
		// server's record, not the code the platform hands in.
		Assert.True(SocketServer.MarkOrderPaid(order));
		PayResult(order, -5);
		// The 100 diamonds become 600, the user reaches VIP 2 and the order leaves the check list.
		Host.Until(() => GameCenter.NowUser.diamond == 600, "the paid order was not delivered");
		Host.Until(() => GameCenter.NowOrderCheckList.Length == 0, "the delivered order is still checked");
		Assert.Equal(2, GameCenter.NowUser.vipLevel);

		// A second result for the same order delivers nothing more, and the diamonds stay at 600.
		PayResult(order, -5);
		Player.Run(1f);
		Assert.Equal(600, GameCenter.NowUser.diamond);
	}

	[Fact]
	public void VipPrizeOpensOnlyAfterAPaidOrderAndIsCreditedOnce()
	{
		Host.ToLobby();
		WindowShop shop = Scenes.LobbyWindows.windowShop;
		Scenes.LobbyWindows.OpenShopVip();
		Assert.True(shop.toggleVip.value);
		Assert.False(shop.buttonGift.isEnabled);

		// The toggle is set and ShowDiamond is called as its change event would call it, before
		// the buy.
		shop.toggleDiamond.value = true;
		shop.ShowDiamond();
		string order = BuyDiamonds(0);
		SocketServer.MarkOrderPaid(order);
		// Paying for goods index 0 brings VIP 1, with its level-up prize pending.
		PayResult(order, 0);
		Host.Until(() => GameCenter.NowUser.vipLevel == 1 && GameCenter.NowUser.vipUpPrize == 1, "no VIP prize after the paid order");
		shop.toggleVip.value = true;
		shop.ShowVip();
		Assert.False(shop.buttonGift.isEnabled);   // the VIP view shows the next level, VIP2
		shop.clickLeftArrow();
		Assert.True(shop.buttonGift.isEnabled);
		int diamond = GameCenter.NowUser.diamond;

		shop.OnUserGetVipUpPrize();
		Host.Sent("cl_rec_vip_up");
		// The VIP1 prize is 100 diamonds; the button turning off shows that it can be claimed
		// once.
		Host.Until(() => GameCenter.NowUser.diamond == diamond + 100, "the VIP1 prize was not credited");
		Host.Until(() => !shop.buttonGift.isEnabled, "the prize can still be claimed");
	}
	#endregion

	#region mart, item exchange shop, gift code
	[Fact]
	public void MartPricesPrizesInTorpedoesAndRefusesAnExchangeWithoutThem()
	{
		Host.ToLobby();
		WindowMart mart = Scenes.LobbyWindows.windowMart;

		Scenes.LobbyWindows.openWindowMart();
		Player.Step();
		// The first prize is priced in one diamond torpedo, which the user lacks, so every item
		// shows its shortfall label.
		Assert.Equal("话费10元", mart.items[0].titleLabel.text);
		Assert.Equal("钻石鱼雷x1", mart.items[0].costLabel.text);
		Assert.True(mart.items.All(i => i.lessItemLabel.gameObject.activeSelf));

		// a user who holds the torpedoes opens the prize's form; this one does not, and the server refuses
		mart.ShowConnectView(mart.items[0].itemInfo);
		mart.nameInput.value = "张三";
		mart.phoneInput.value = "13800001111";
		mart.qqInput.value = "10001";
		mart.cardInput.value = "110101199001011234";
		mart.CorrectInput();
		Assert.True(mart.buttonConfirm.isEnabled);
		mart.ConfirmItem();

		var sent = Host.Sent("market_exchange");
		// The exchange carries the item type and the contact name and phone typed in.
		Assert.Equal(new[] { "1", "张三", "13800001111" }, new[] { sent["item_type"], sent["name"], sent["phone"] });
		// The server refuses for the missing torpedoes, and the loading screen comes down with the
		// alert.
		Assert.Equal("兑换所需物品不足", Host.Alerted());
		Assert.False(Scenes.LobbyWindows.IsOnLoading());
	}

	[Fact]
	public void ExchangeShopListsItsCategoriesAndAQueryWithoutCouponsShowsWhy()
	{
		Host.ToLobby();
		UIExchange exchange = Object.FindObjectOfType<UIExchange>();

		exchange.OpenExchangeShop();
		Host.Sent("exchange_list");
		Host.Until(() => exchange.holder.activeSelf, "the exchange shop did not open");
		// Three categories come, and the fourth button stays hidden.
		Assert.Equal(new[] { "道具", "话费", "实物" }, exchange.buttons.Take(3).Select(b => b.titleLabel.text));
		Assert.False(exchange.buttons[3].gameObject.activeSelf);
		exchange.buttons[1].toggle.value = true;
		exchange.ShowExchangeView(exchange.buttons[1]);
		Assert.Equal("话费10元", exchange.shopItems[0].titleLabel.text);
		// These items are priced in coupons; the user holds none, so the query below is refused.
		Assert.Equal("100奖券", exchange.shopItems[0].costLabel.text);

		exchange.OnItemExchangeQuery(exchange.shopItems[0].nowItem);
		Assert.Equal("EX2", Host.Sent("check_exchange_item")["item_id"]);
		Assert.Equal("奖券不足", Host.Alerted());
	}

	[Fact]
	public void GiftCodeOpensItsPrizeOnceAndAWrongOrUsedCodeShowsTheError()
	{
		Host.ToLobby();
		UILobby lobby = GameCenter.UILOBBY;
		lobby.ShowExchangeView();
		// The open button is off while the code input is empty; CorrectInput turns it on once a
		// code is typed.
		Assert.False(lobby.exchangeButton.isEnabled);
		lobby.exchangeInput.value = "FISH2020";
		lobby.CorrectInput();
		Assert.True(lobby.exchangeButton.isEnabled);

		lobby.OnUserOpenPackage();

		Assert.Equal("FISH2020", Host.Sent("open_gift")["code"]);
		// A wrong code shows the server's error and closes the exchange form.
		Assert.Equal("礼包码错误", Host.Alerted());
		Assert.False(lobby.exchangeHolder.activeSelf);
		GameCenter.ALERT.OnAction();

		lobby.ShowExchangeView();
		lobby.exchangeInput.value = "NEWBEE888";   // 5000 coin and a bronze torpedo
		lobby.OnUserOpenPackage();
		Assert.Equal(GameCenter.DD.GetText("S_OpenPackageFinish"), Host.Alerted());
		// TORPEDO_1 goes from 2 to 3 and the lobby's coin from 10000 to 15000.
		Host.Until(() => GameCenter.NowUser.GetItemCount("TORPEDO_1") == 3, "the gift's torpedo is not in the items");
		Host.Until(() => lobby.coinLabel.text == "15000", "the gift's coin did not come");
		GameCenter.ALERT.OnAction();

		lobby.ShowExchangeView();
		lobby.exchangeInput.value = "NEWBEE888";
		// The same code again is refused by the server, and neither count changes.
		lobby.OnUserOpenPackage();
		Assert.Equal("已领取过同批次礼包", Host.Alerted());
		Assert.Equal(3, GameCenter.NowUser.GetItemCount("TORPEDO_1"));
		Assert.Equal(15000, GameCenter.NowUser.coin);
	}
	#endregion

	#region mail
	[Fact]
	public void MailIsReadThenItsCoinClaimedAndTheMailLeavesTheBox()
	{
		Host.ToLobby();
		UILobby lobby = GameCenter.UILOBBY;
		WindowMail mail = Mail();
		Scenes.LobbyWindows.openWindowMail();
		// One frame lets the window fill its rows; with a single mail, the second row is hidden.
		Player.Step();
		Assert.Equal("欢迎", mail.items[0].titleLabel.text);
		Assert.False(mail.items[1].gameObject.activeSelf);

		// Opening the mail shows its text and one attachment row, for the 1000 coin, and sends a
		// read message whose mail id is used below.
		UICamera.Notify(mail.items[0].gameObject, "OnClick", null);
		Assert.Equal("欢迎来到捕鱼, 送上1000金币", mail.descLabel.text);
		Assert.Equal("1000", mail.annexItems[0].countLabel.text);   // its attachment row: the coin
		Assert.False(mail.annexItems[1].gameObject.activeSelf);
		Assert.True(mail.buttonGetOne.gameObject.activeSelf);
		string id = Host.Sent("mail_read")["mail_id"];
		// The local list is keyed by mail id, and the server's answer marks that entry read.
		Host.Until(() => GameCenter.NowUserMailList[id].isRead, "the mail was not marked read");

		// Claiming credits 1000 coin, taking 10000 to 11000, and removes the mail; with the box
		// empty, the scroll view hides.
		mail.GetMailAnnex();
		Assert.Equal(id, Host.Sent("mail_get")["mail_id"]);
		Host.Until(() => GameCenter.NowUser.coin == 11000, "the mail's coin was not credited");
		Assert.Equal("11000", lobby.coinLabel.text);
		Host.Until(() => !mail.scrollView.gameObject.activeSelf, "the claimed mail is still listed");
		Assert.Empty(GameCenter.NowUserMailList);
	}

	[Fact]
	public void MailSentToAPlayerReachesTheirBoxAndToAnUnknownIdShowsTheError()
	{
		Host.ToLobby();
		// angler is a second registered player, with a puid the lobby can address.
		Peer angler = new Peer("angler");
		WindowFriend friends = Scenes.LobbyWindows.windowFriend;

		// 424242 is an id no player holds, so the send comes back with an error alert.
		friends.OpenSendMessageWindow("424242");
		friends.sendMsgInputLabel.value = "你好";
		friends.OnUserSendMessage();
		Assert.Equal("玩家ID错误", Host.Alerted());
		GameCenter.ALERT.OnAction();

		friends.OpenSendMessageWindow(angler.puid);
		friends.sendMsgInputLabel.value = "你好";
		friends.OnUserSendMessage();
		// Both sends count, the refused one included; the short run lets the server store the mail
		// before angler asks for its list.
		Host.Until(() => Host.Count("mail_send") == 2, "the mail was not sent");
		Player.Run(0.3f);
		// The mail's title is the sender's name with a suffix, and its content is the text typed.
		Assert.Contains("\"emailTitle\":\"fisher的留言\",\"emailContent\":\"你好\"", angler.Ask("mail_list", "page_num", "1", "row_count", "4")["list"]);
		Assert.False(GameCenter.ALERT.IsOnAlert());
	}

	[Fact]
	public void AFriendsMessageIsReadAndDeleted()
	{
		Peer angler = null;
		Host.ToLobby(() =>
		{
			// angler sends the message before the lobby's scripts wake, so it is waiting on the
			// server when the lobby starts.
			angler = new Peer("angler");
			angler.Ask("mail_send", "rec_puid", GameCenter.NowUser.puid, "title", "angler的留言", "content", "钓鱼去");
		});
		WindowFriend friends = Scenes.LobbyWindows.windowFriend;
		Host.Until(() => GameCenter.GetUserMessagelList().Length == 1, "the message did not come");
		Scenes.LobbyWindows.openWindowFriend();
		Player.Step();

		friends.toggleMessage.value = true;
		friends.ShowMessage();
		Assert.Equal("angler的留言", friends.messageItems[0].titleLabel.text);
		UICamera.Notify(friends.messageItems[0].gameObject, "OnClick", null);
		Assert.Equal("钓鱼去", friends.descLabel.text);
		Host.Sent("mail_read");

		// Deleting sends a remove message, and the empty label shows once the list is bare.
		friends.DelMessage();
		Host.Sent("mail_remove");
		Host.Until(() => friends.noMsgLabel.gameObject.activeSelf, "the deleted message is still listed");
		Assert.Empty(GameCenter.GetUserMessagelList());
	}
	#endregion

	#region bag, profile, password, phone
	[Fact]
	public void BagSellsAnItemForItsSaleValue()
	{
		Host.ToLobby();
		UILobby lobby = GameCenter.UILOBBY;
		WindowBag bag = Scenes.LobbyWindows.windowBag;
		Scenes.LobbyWindows.openWindowBag();
		Assert.Equal("fisher", bag.nickNameLabel.text);
		// The bag's rows follow the order of the user's item list, so the torpedo's index there
		// picks its row.
		int torpedo = System.Array.FindIndex(GameCenter.NowUser.itemList, i => i.id == "TORPEDO_1");
		Assert.Equal("2", bag.items[torpedo].countLabel.text);

		UICamera.Notify(bag.items[torpedo].gameObject, "OnClick", null);
		Assert.Equal("青铜鱼雷", bag.handleItem.nameLabel.text);
		bag.handleItem.OpenSaleItem();
		bag.handleItem.saleNumInputLabel.value = "1";
		bag.handleItem.CorrectInput();
		Assert.True(bag.handleItem.buttonSale.isEnabled);
		bag.handleItem.SaleItem();
		Assert.Equal("确定出售该物品吗？", Host.Alerted());
		GameCenter.ALERT.OnAction();

		Host.Sent("item_sale");
		// One torpedo sells for 1000 coin: the count drops from 2 to 1 for the user and in the
		// row, and the lobby shows 11000.
		Host.Until(() => GameCenter.ALERT.alertLabel.text == "出售成功，获得1000金币。", "no sale result");
		Assert.Equal(1, GameCenter.NowUser.GetItemCount("TORPEDO_1"));
		Assert.Equal("1", bag.items[torpedo].countLabel.text);
		Host.Until(() => lobby.coinLabel.text == "11000", "the sale's coin was not credited");
	}

	[Fact]
	public void GivingAnItemToAPlayerMovesItAndIsRecorded()
	{
		Host.ToLobby();
		Peer angler = new Peer("angler");
		WindowBag bag = Scenes.LobbyWindows.windowBag;
		Scenes.LobbyWindows.openWindowBag();
		// The row is picked by the item's index in the user's list, as in the sale test.
		int locks = System.Array.FindIndex(GameCenter.NowUser.itemList, i => i.id == "TOOLSLOCK");

		UICamera.Notify(bag.items[locks].gameObject, "OnClick", null);
		bag.handleItem.OpenGiveItem();
		foreach (string count in new[] { "2", "-" })   // no one to give to yet, or no count: the button stays off
		{
			bag.handleItem.giveNumInputLabel.value = count;
			bag.handleItem.CorrectInput();
			Assert.False(bag.handleItem.buttonGive.isEnabled);
		}
		bag.handleItem.giveInputLabel.value = angler.puid;
		bag.handleItem.giveNumInputLabel.value = "2";
		bag.handleItem.CorrectInput();
		bag.handleItem.GiveItem();
		// The confirm alert's text is not checked; the wait only makes sure the alert is up before
		// OnAction.
		Host.Alerted();
		GameCenter.ALERT.OnAction();

		var sent = Host.Sent("item_give");
		Assert.Equal(new[] { "TOOLSLOCK", angler.puid, "2" }, new[] { sent["item_id"], sent["puid"], sent["item_num"] });
		// The user's locks drop from 5 to 3, and angler holds 7 after the 2 given.
		Host.Until(() => GameCenter.NowUser.GetItemCount("TOOLSLOCK") == 3, "the given items were not taken");
		Assert.Equal("赠送成功。", GameCenter.ALERT.alertLabel.text);
		Assert.Contains("{\"propId\":\"TOOLSLOCK\",\"count\":7}", angler.Ask("user_item_list")["items"]);
		GameCenter.ALERT.OnAction();
		Scenes.LobbyWindows.closeWindowBag();

		WindowMail mail = Mail();
		Scenes.LobbyWindows.openWindowMail();
		mail.toggleRecord.value = true;
		// The records tab is chosen as its toggle's change event would choose it, which asks the
		// server for the give list.
		mail.ClickRecordBox();
		Host.Sent("user_give_list");
		// The only record names angler as the receiver, and the second row stays hidden.
		Host.Until(() => mail.recordItems[0].titleLabel.text == "赠送礼物给<angler>", "the gift is not in the records");
		Assert.False(mail.recordItems[1].gameObject.activeSelf);
	}

	[Fact]
	public void NewNameShowsInTheLobbyAndTheBag()
	{
		Host.ToLobby();
		UILobby lobby = GameCenter.UILOBBY;
		WindowBag bag = Scenes.LobbyWindows.windowBag;
		Scenes.LobbyWindows.openWindowBag();

		bag.openChangeName();
		Assert.Equal("fisher", bag.nameInputLabel.value);
		bag.nameInputLabel.value = "老渔夫";
		bag.OnCahangeUserName();

		Assert.Equal("老渔夫", Host.Sent("name_ico_update")["name"]);
		Host.Until(() => lobby.userNameLabel.text == "老渔夫", "the lobby shows the old name");
		Assert.Equal("老渔夫", bag.nickNameLabel.text);
	}

	[Fact]
	public void PasswordChangesOnlyWithTheRightOldPassword()
	{
		Host.ToLobby();
		WindowBag bag = Scenes.LobbyWindows.windowBag;
		Scenes.LobbyWindows.openWindowBag();
		bag.OpenChangePass();
		Assert.True(bag.changePassHolder.activeSelf);

		bag.oldPassInput.value = "wrong1";
		bag.newPassInput.value = bag.newPassRepInput.value = "fish456";
		// A wrong old password is refused, and the account on the server keeps fish123.
		bag.ChangePass();
		Assert.Equal("原密码错误", Host.Alerted());
		GameCenter.ALERT.OnAction();
		Assert.Equal("fish123", Accounts.OfName("fisher").password);

		bag.oldPassInput.value = "fish123";
		// With fish123 as the old password, fish456 is sent; the form closes and the server's
		// account takes the new password.
		bag.ChangePass();
		Assert.Equal("fish456", Host.Sent("password_update")["password"]);
		Host.Until(() => !bag.changePassHolder.activeSelf, "the password form stays open");
		Assert.Equal("fish456", Accounts.OfName("fisher").password);
		Assert.Equal("密码修改成功", GameCenter.ALERT.alertLabel.text);
	}

	[Fact]
	public void PhoneIsBoundWithTheTextedCodeOnly()
	{
		Host.ToLobby();
		WindowBag bag = Scenes.LobbyWindows.windowBag;
		Scenes.LobbyWindows.openWindowBag();
		bag.openBindPhone();
		Host.Until(() => bag.notBindHolder.activeSelf, "the binding status did not come");

		bag.bindPhoneInput.value = "13800001111";
		bag.CorrectInput();
		Assert.True(bag.buttonSendCode.isEnabled);
		bag.OnEvroTixUserSendPhoneCodeForBindingPhone();
		Assert.Equal("验证码已发送", Host.Alerted());
		GameCenter.ALERT.OnAction();
		Assert.False(bag.buttonSendCode.isEnabled);

		bag.bindPhoneCaptchaInput.value = "000000";
		bag.OnEvroTixUserBindPhone();
		// A wrong code is refused, and the code input is cleared for another try.
		Assert.Equal("验证码错误", Host.Alerted());
		GameCenter.ALERT.OnAction();
		Assert.Equal(string.Empty, bag.bindPhoneCaptchaInput.value);

		// The code the server texted to the number is read back from the server, so the bind goes
		// through.
		bag.bindPhoneCaptchaInput.value = WebServer.SentCode("13800001111");
		bag.OnEvroTixUserBindPhone();
		Host.Until(() => bag.isBindHolder.activeSelf, "the phone was not bound");
		// The bound number is shown masked: seven stars and its last four digits.
		Assert.Equal("*******1111", bag.bindPhoneNumberLabel.text);
	}
	#endregion

	#region friends, rank
	[Fact]
	public void FriendRequestIsShownAndAccepted()
	{
		Peer angler = null;
		Host.ToLobby(() =>
		{
			angler = new Peer("angler");
			// angler's request is sent before the lobby starts, so it is on the server when the
			// friend window asks.
			angler.Ask("friend_add", "puid", GameCenter.NowUser.puid);
		});
		WindowFriend friends = Scenes.LobbyWindows.windowFriend;
		Scenes.LobbyWindows.openWindowFriend();
		Host.Sent("friend_list");
		Host.Until(() => friends.noDataLabel.text == "暂无好友", "the friend list did not come");

		friends.toggleRequest.value = true;
		friends.ShowRequest();
		Host.Until(() => friends.requestItems[0].nameLabel.text == "angler", "the request is not shown");
		Assert.False(friends.requestItems[1].gameObject.activeSelf);

		friends.requestItems[0].Agree();
		// Accepting sends flag 1; the request leaves the list, and angler's own friend list then
		// holds fisher.
		Assert.Equal("1", Host.Sent("friend_req_deal")["flag"]);
		Host.Until(() => friends.noDataLabel.text == "暂无请求记录", "the request is still listed");
		Assert.Contains("\"friendUserName\":\"fisher\"", angler.Ask("friend_list", "page_num", "1", "row_count", "99")["list"]);
	}

	[Fact]
	public void AskingAnUnknownPlayerAsFriendShowsTheError()
	{
		Host.ToLobby();
		WindowFriend friends = Scenes.LobbyWindows.windowFriend;
		Scenes.LobbyWindows.openWindowFriend();
		friends.idInputLable.value = "424242";
		friends.CorrectInput();
		// The typed id enables the add button; whether the player exists is decided by the server.
		Assert.True(friends.buttenAdd.isEnabled);

		friends.AddFriend();

		Assert.Equal("424242", Host.Sent("friend_add")["puid"]);
		Assert.Equal("玩家ID错误", Host.Alerted());
		Assert.Equal(string.Empty, friends.idInputLable.value);
	}

	[Fact]
	public void FriendsCardSetsTheSecondPasswordGivesACharmGiftWithItAndRemovingAskedFirst()
	{
		Peer angler = null;
		Host.ToLobby(() =>
		{
			angler = new Peer("angler");
			angler.Ask("friend_add", "puid", GameCenter.NowUser.puid);
		});
		GameCenter.GS.MessageProtectTimeInSecond = 0;   // the lists are asked for again at once
		WindowFriend friends = Scenes.LobbyWindows.windowFriend;
		Scenes.LobbyWindows.openWindowFriend();
		friends.toggleRequest.value = true;
		friends.ShowRequest();
		Host.Until(() => friends.requestItems[0].nameLabel.text == "angler", "the request is not shown");
		friends.requestItems[0].Agree();
		Host.Sent("friend_req_deal");
		friends.toggleFriend.value = true;
		friends.ShowFriend();
		Host.Until(() => friends.friendItems[0].nameLabel.text == "angler", "the new friend is not listed");
		Assert.Equal("1/10", friends.numLabel.text);

		UIFriendInfoControl card = friends.friendInfoControl;
		friends.friendItems[0].OnUserLookFriend();
		Assert.Equal(angler.puid, card.idLabel.text);
		Assert.False(card.bankPass.activeSelf);
		card.ShowChangePass();
		card.passwordInput.value = card.passwordInputRepeat.value = "12345";
		// A five-character second password is refused with the length alert; six characters are
		// sent as the new password and open the bank password input.
		card.OnUserChangeSecondPass();
		Assert.Equal("信息错误，密码长度不足6位！", Host.Alerted());
		GameCenter.ALERT.OnAction();
		card.passwordInput.value = card.passwordInputRepeat.value = "123456";
		card.OnUserChangeSecondPass();
		Assert.Equal("123456", Host.Sent("sec_pwd_modify")["pwd"]);
		Host.Until(() => card.bankPass.activeSelf, "the bank password input did not open");

		Assert.Equal("香水", card.items[1].titleLabel.text);   // a gift is paid with the purse's coin
		card.bankPassInput.value = "123456";
		UICamera.Notify(card.items[0].gameObject, "OnClick", null);   // flowers, worth a charm point each
		// Choosing the flowers sets the count to 1; once cleared and then raised or lowered, it
		// comes back to 1 either way.
		Assert.Equal("1", card.giveCountInput.value);
		card.giveCountInput.value = "";   // the count cleared, then plus or minus
		card.AddCount();
		Assert.Equal("1", card.giveCountInput.value);
		card.giveCountInput.value = "";
		card.MinusCount();
		Assert.Equal("1", card.giveCountInput.value);
		Assert.True(card.buttonGive.isEnabled);
		// The gift carries the friend's puid and the bank password typed; angler's charm rises to
		// 1, and the purse shown drops from 10000 to 9000.
		card.OnUsetGiveCharmGift();
		var gift = Host.Sent("charm_gift");
		Assert.Equal(angler.puid, gift["receive_puid"]);
		Assert.Equal("123456", gift["pwd"]);
		Host.Until(() => angler.Ask("get_user_info")["charm"] == "1", "the friend got no charm");
		Host.Until(() => GameCenter.UILOBBY.coinLabel.text == "9000", "the gift's worth was not taken from the purse shown");

		// Removing asks for confirmation and sends nothing until OnAction; after that, both sides'
		// friend lists are empty.
		friends.friendItems[0].RemoveFriend();
		Assert.Equal("确定删除该好友吗？", Host.Alerted());
		Assert.Equal(0, Host.Count("friend_remove"));
		GameCenter.ALERT.OnAction();
		Assert.Equal(angler.puid, Host.Sent("friend_remove")["friend_id"]);
		Host.Until(() => friends.noDataLabel.text == "暂无好友", "the removed friend is still listed");
		Assert.Equal("[]", angler.Ask("friend_list", "page_num", "1", "row_count", "99")["list"]);
	}

	[Fact]
	public void RankShowsTheTopBoardAndAsksAgainOnlyAfterTheProtectTime()
	{
		// angler is registered before the lobby starts, so the board holds two players.
		Host.ToLobby(() => new Peer("angler"));
		WindowRank rank = Scenes.LobbyWindows.windowRank;

		Scenes.LobbyWindows.openWindowRank();
		// Opening the rank asks for the torpedo board, sent as that enum value's number.
		Assert.Equal(((int)TopBoardDayType.AllTorpedo).ToString(), Host.Sent("top_day")["top_type"]);
		Host.Until(() => rank.useItems[1].nameLabel.text == "angler", "the board is not shown");
		Assert.False(rank.useItems[2].gameObject.activeSelf);
		Assert.Equal("fisher", rank.selfUseItem.nameLabel.text);

		rank.toggleCoin.value = true;
		rank.ClickCoinBox();
		Host.Until(() => rank.coinItems[0].valueLabel.text == "10000", "the coin board is not shown");
		rank.toggleUse.value = true;
		rank.ClickItemUseBox();
		// Back on the torpedo board within the protect time, no further request goes out: that
		// leaves two board requests in all, the first open's and the coin board's.
		Player.Run(0.5f);
		Assert.Equal(2, Host.Count("top_day"));
	}
	#endregion
}
