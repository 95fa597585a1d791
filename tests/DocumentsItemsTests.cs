/*
 * Checks documents and collectable items on a floor from TestFloor. Floor adds a document canvas
 * with two page images, each holding a Text, and takes the scene's InteractionIcon. Documents and
 * items are wired through reflective Set calls and are then used by pressing Z or by calling
 * PlayInteractive and OnTriggerEnter directly. The view's AnimationEnd clip event is fired by hand
 * after each page step. Every test calls Floor first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DocumentsItemsTests
{
    Patobox3DController player;
    DocumentsView view;
    GameObject canvas;
    InteractionIcon icon;

    void Floor()
    {
        TestFloor.Scene();
        player = TestFloor.Pato(Vector3.zero);
        // FindObjectsOfTypeAll also returns inactive objects, so the icon is found even while
        // hidden.
        icon = Resources.FindObjectsOfTypeAll<InteractionIcon>()[0];

        canvas = Host.Make("DocumentCanvas");
        canvas.AddComponent<Animator>();
        view = canvas.AddComponent<DocumentsView>();
        var images = new Image[2];
        for (int i = 0; i < 2; i++)
        {
            images[i] = Host.Add<Image>("Page" + i, canvas.transform);
            Host.Add<Text>("Text", images[i].transform);
        }
        // Only two page images; a document's pages alternate between them, so page 3 goes back to
        // image 0, as the first test checks.
        view.Set("images", images);
        Player.Run(1.1f);
    }

    /// <summary>A document on the Interactive layer, by default straight ahead of the player.</summary>
    InteractiveDocument Document(string type, int pages, GlobalValues.TypeOfDocument kind = GlobalValues.TypeOfDocument.Hoja, float x = 0, float z = 1.5f)
    {
        GameObject go = Host.Make("Document");
        // Open expects a document placed like this, straight ahead, to become
        // player.interactiveTouching.
        go.layer = LayerMask.NameToLayer("Interactive");
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<BoxCollider>();
        InteractiveDocument doc = go.AddComponent<InteractiveDocument>();
        // documentType's enum type is read from the non-public field by reflection, then the given
        // name, such as Complex or Text, is parsed into it.
        doc.Set("documentType", Enum.Parse(doc.GetType().GetField("documentType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).FieldType, type));
        doc.Set("UI_interactionIcon", icon).Set("documentCanvas", canvas);
        doc.typeOfDcoument = kind;
        doc.text = "texto";
        doc.bigImage = new Sprite[pages];
        for (int i = 0; i < pages; i++) doc.bigImage[i] = new Sprite();
        go.SetActive(true);
        Player.Frame();
        return doc;
    }

    /// <summary>A punch on the document, then the page clip's AnimationEnd event.</summary>
    void Punch()
    {
        Host.Tap(KeyCode.Z);
        Player.Run(0.1f);
        view.AnimationEnd();
    }

    /// <summary>A punch on the document in reach, then the canvas's opening clip event.</summary>
    void Open(InteractiveDocument doc)
    {
        // Z disables the player at once; after 2 s the canvas is active and AnimationEnd finishes
        // its opening clip.
        Assert.Same(doc, player.interactiveTouching);
        Host.Tap(KeyCode.Z);
        Assert.False(player.enabled);
        Player.Run(2f);
        Assert.True(canvas.activeSelf);
        view.AnimationEnd();
    }

    [Fact]
    public void AComplexDocumentIsReadToTheEndAndTheNextOneOpens()
    {
        Floor();
        // The second document at (2.5, 0, 3.5) is out of reach at first; after the first is read
        // the player walks right for 0.5 s until the icon shows it is in reach.
        InteractiveDocument first = Document("Complex", 3), second = Document("Complex", 3, x: 2.5f, z: 3.5f);
        foreach (InteractiveDocument doc in new[] { first, second })
        {
            if (doc == second)
            {
                Player.Run(0.15f);
                Input.Press(KeyCode.RightArrow);
                Player.Run(0.5f);
                Input.Release(KeyCode.RightArrow);
                Player.Frame();
                Assert.True(icon.gameObject.activeSelf);
            }
            Open(doc);
            Image[] images = (Image[])view.Get("images");
            // Page 0 is on image 0, page 1 on image 1 and page 2 back on image 0; the third Punch
            // closes the document, hides it and gives control back.
            Assert.Same(doc.bigImage[0], images[0].sprite);
            Punch();
            Assert.Same(doc.bigImage[1], images[1].sprite);
            Punch();
            Assert.Same(doc.bigImage[2], images[0].sprite);
            Punch();
            Player.Run(2f);
            Assert.False(canvas.activeSelf);
            Assert.False(doc.gameObject.activeSelf);
            Assert.True(player.enabled);
            Assert.Equal(GlobalValues.Gamestate.Explorando, InputManager.Instance.GetGameState());
        }
    }

    [Fact]
    public void TextDocumentsSizeTheirBoxByType()
    {
        Floor();
        // A Nota sizes the text box to 600 by 300 and a Hoja to 600 by 800; the same Text on image
        // 0 serves both documents.
        Open(Document("Text", 1, GlobalValues.TypeOfDocument.Nota));
        Text text = ((Image[])view.Get("images"))[0].transform.GetChild(0).GetComponent<Text>();
        Assert.Equal("texto", text.text);
        Assert.Equal(new Vector2(600, 300), text.rectTransform.sizeDelta);
        Punch();
        Player.Run(2f);
        Open(Document("Text", 1, GlobalValues.TypeOfDocument.Hoja));
        Assert.Equal(new Vector2(600, 800), text.rectTransform.sizeDelta);
    }

    GameObject Message()
    {
        // Tagged ItemGet; the message text lies under the third child, Box, read through
        // GetChild(2).GetChild(0).
        GameObject msg = Host.Make("ItemGetMsg");
        msg.tag = "ItemGet";
        msg.AddComponent<Animator>();
        msg.AddComponent<ItemGetSound>().Set("chime", msg.AddComponent<AudioSource>()).Set("sounds", new[] { Host.Clip("get"), Host.Clip("hide") });
        Host.Make("Back", msg.transform);
        Host.Add<Image>("Item", msg.transform);
        GameObject box = Host.Make("Box", msg.transform);
        box.SetActive(true);
        Host.Add<Text>("Text", box.transform);
        return msg;
    }

    InteractiveItem Item(string name, string mode, GlobalValues.ItemName kind, GameObject msg)
    {
        GameObject go = Host.Make(name);
        InteractiveItem item = go.AddComponent<InteractiveItem>();
        // collectMode is parsed from its name, Punch or Collide.
        item.Set("collectMode", Enum.Parse(typeof(InteractiveItem.CollectMode), mode)).Set("itemName", kind);
        item.Set("UI_interactionIcon", icon).Set("getItemMsg", msg);
        go.SetActive(true);
        Player.Frame();
        return item;
    }

    [Fact]
    public void PunchingACardKeyShowsTheMessageAndGivesTheKey()
    {
        Floor();
        GameObject msg = Message();
        InteractiveItem card = Item("cardKey", "Punch", GlobalValues.ItemName.CardKey, msg);
        // Called directly; one frame later the card is destroyed, which Unity's overloaded ==
        // reports as null.
        card.PlayInteractive(player);
        Player.Frame();
        Assert.True(player.haveCardKey);
        Assert.True(msg.activeSelf);
        Assert.Equal("YOU GOT A CARD KEY", msg.transform.GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.True(card == null);
        // Called as the message's clip events would be; the chime plays, and SetInactive hides the
        // message.
        msg.GetComponent<ItemGetSound>().PlayGetItemSound();
        Assert.True(((AudioSource)msg.GetComponent<ItemGetSound>().Get("chime")).isPlaying);
        msg.GetComponent<ItemGetSound>().SetInactive();
        Assert.False(msg.activeSelf);
    }

    [Fact]
    public void ACollideItemFloatsUntilTouched()
    {
        Floor();
        GameObject msg = Message();
        InteractiveItem token = Item("token", "Collide", GlobalValues.ItemName.Token, msg);
        // A Collide item is not taken on PlayInteractive; it stays and moves off y = 0 until
        // OnTriggerEnter with the player's controller.
        token.PlayInteractive(player);
        Player.Run(0.5f);
        Assert.True(token != null);
        Assert.NotEqual(0f, token.transform.position.y);
        token.Call("OnTriggerEnter", player.GetComponent<CharacterController>());
        Player.Frame();
        Assert.True(token == null);
        Assert.Equal("YOU GOT A TOKEN", msg.transform.GetChild(2).GetChild(0).GetComponent<Text>().text);
        Assert.Equal(1, PlayerPrefs.GetInt("DucksCollected"));
    }

    [Fact]
    public void TouchingDucksCountsThem()
    {
        Floor();
        GameObject msg = Message();
        // Two tokens and two PatitoCollectible objects share the DucksCollected count: after the
        // i-th is touched it reads i + 1, e.g. 3 after the first PatitoCollectible.
        Component[] taken = { Item("token", "Collide", GlobalValues.ItemName.Token, msg), Item("token", "Collide", GlobalValues.ItemName.Token, msg),
            Host.Add<PatitoCollectible>("Patito"), Host.Add<PatitoCollectible>("Patito") };
        Player.Run(0.2f);
        for (int i = 0; i < taken.Length; i++)
        {
            taken[i].Call("OnTriggerEnter", player.GetComponent<CharacterController>());
            Player.Frame();
            Assert.True(taken[i] == null);
            Assert.Equal(i + 1, PlayerPrefs.GetInt("DucksCollected"));
        }
    }

    [Fact]
    public void ACollideItemWithoutItsMessageFindsTheHiddenOne()
    {
        Floor();
        GameObject msg = Message();
        // The item is given no message; touching it still activates the one built by Message,
        // which was never passed to it.
        InteractiveItem token = Item("token", "Collide", GlobalValues.ItemName.Token, null);
        Player.Run(0.2f);
        token.Call("OnTriggerEnter", player.GetComponent<CharacterController>());
        Assert.True(msg.activeSelf);
    }

    [Fact]
    public void ACardKeyInTheDangerRoomTakesItsSearchlightsAway()
    {
        Floor();
        GameObject lights = Host.Make("searchlights");
        // The test expects that taking a card parented under DangerRoom destroys the room's
        // searchlights, so lights then compares equal to null.
        Host.Add<InteractiveRoom>("Room").searchlights = lights;
        InteractiveItem card = Item("CardKey", "Punch", GlobalValues.ItemName.CardKey, Message());
        card.transform.SetParent(Host.Make("DangerRoom").transform);
        card.PlayInteractive(player);
        Assert.True(player.haveCardKey);
        Assert.True(lights == null);
    }
}
