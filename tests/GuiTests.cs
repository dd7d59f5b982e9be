/*
 * Drives each GUI component through a scene built for each test. Scene adds a main camera and a
 * Recorder, runs the test's setup, then runs one frame, so start-up messages are already recorded.
 * The input helpers move the mouse, press or release button 0, or type text, and each then runs a
 * frame, so every assertion sees the state after the components have reacted. Element places a
 * GUITexture by viewport point and pixel size, so on the 800x600 screen a point of (0.5, 0.5) with
 * a 100x40 inset covers x 350 to 450 and y 280 to 320. Components report by SendMessage to
 * "Receive" on the recorder, which keeps the messages in arrival order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Records the messages that a GUI control sends to its receiver.</summary>
public class Recorder : MonoBehaviour
{
    /// <summary>
    /// Every value received, in order. Tests compare it with whole arrays, so an extra or missing
    /// message fails them.
    /// </summary>
    public readonly List<object> values = new List<object>();
    /// <summary>
    /// This method is private, so it is reached by name only: components are given "Receive" as
    /// their function name and deliver their parameter here through SendMessage.
    /// </summary>
    void Receive(object value) { values.Add(value); }
}

/// <summary>
/// The GUI kit on the 800x600 screen, with the mouse and keys fed as a player would.
/// </summary>
public class GuiTests : EngineTest
{
    /// <summary>
    /// Set inside Scene's build step before the test's own setup runs, so setup lambdas can point
    /// components at receiver.gameObject.
    /// </summary>
    Recorder receiver;

    /// <summary>
    /// A texture only needs a name here, because the tests tell which texture a component shows by
    /// comparing names.
    /// </summary>
    static Texture Tex(string name) { return new Texture { name = name }; }

    /// <summary>A GUI texture centred on a viewport point, sized by its pixel inset.</summary>
    static GUITexture Element(string name, float x, float y, float width, float height, float z = 0)
    {
        GUITexture texture = Add<GUITexture>(name);
        texture.transform.position = new Vector3(x, y, z);
        // A zero scale leaves the size entirely to the pixel inset, as with legacy GUITexture.
        texture.transform.localScale = Vector3.zero;
        // The inset is centred on the position: a width of 100 spans -50 to 50 pixels around the
        // point.
        texture.pixelInset = new Rect(-width / 2, -height / 2, width, height);
        return texture;
    }

    /// <summary>
    /// Builds the scene with the camera and receiver first, so the test's build can use receiver,
    /// then runs one frame.
    /// </summary>
    void Scene(System.Action build)
    {
        Host.BuildScene(() =>
        {
            GameObject camera = Obj("Camera");
            // Tagged MainCamera so that lookups of the main camera find it.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            receiver = Add<Recorder>("Receiver");
            build();
        });
        // One frame after building lets start-up code run, such as a check box or radio button
        // sending its initial selection.
        Host.Frame();
    }

    /// <summary>
    /// Each input helper runs a frame after changing the input, so components react before the next
    /// assertion.
    /// </summary>
    static void Mouse(float x, float y) { Host.MoveMouse(x, y); Host.Frame(); }
    static void Down() { Host.MouseButton(0, true); Host.Frame(); }
    static void Up() { Host.MouseButton(0, false); Host.Frame(); }
    /// <summary>
    /// A full click takes three frames: move, press and release. The release frame is where buttons
    /// send their message.
    /// </summary>
    static void Click(float x, float y) { Mouse(x, y); Down(); Up(); }
    static void Type(string text) { Host.Type(text); Host.Frame(); }

    [Fact]
    public void ButtonSwapsTexturesAndSendsItsMessageOnRelease()
    {
        Button button = null;
        Scene(() =>
        {
            button = Element("Button", 0.5f, 0.5f, 100, 40).gameObject.AddComponent<Button>();
            button.defaultTexture = Tex("default");
            button.hoverTexture = Tex("hover");
            button.clickedTexture = Tex("clicked");
            button.receiver = receiver.gameObject;
            button.functionName = "Receive";
            button.parameter = "play";
        });
        // This is the GUITexture added by Element, whose texture the button swaps.
        GUITexture look = button.guiTexture;
        // (400, 300) is the centre of the 100x40 button, which spans x 350 to 450 and y 280 to
        // 320.
        Mouse(400, 300);
        Assert.Equal("hover", look.texture.name);
        Down();
        Assert.Equal("clicked", look.texture.name);
        // Pressing alone sends nothing; the message waits for the release.
        Assert.Empty(receiver.values);
        Up();
        Assert.Equal("hover", look.texture.name);
        Assert.Equal(new object[] { "play" }, receiver.values);
        // (100, 100) is outside the button.
        Mouse(100, 100);
        Assert.Equal("default", look.texture.name);
        // PressButton sent directly delivers the parameter a second time without any mouse input,
        // and the texture stays as it was.
        button.gameObject.SendMessage("PressButton");
        Assert.Equal(2, receiver.values.Count);
        Assert.Equal("default", look.texture.name);
    }

    [Fact]
    public void CheckBoxFlipsOnEachReleaseAndSendsTheMatchingMessage()
    {
        CheckBox box = null;
        Scene(() =>
        {
            box = Element("Box", 0.5f, 0.5f, 20, 20).gameObject.AddComponent<CheckBox>();
            box.defaultTexture = Tex("off");
            box.hoverTexture = Tex("hover off");
            box.checkedTexture = Tex("on");
            box.hoverCheckedTexture = Tex("hover on");
            box.receiver = receiver.gameObject;
            // Because the box starts selected, it sends its checked message at start-up, before
            // any click.
            box.selected = true;
            box.checkedFunctionName = box.uncheckedFunctionName = "Receive";
            box.checkedParameter = "checked";
            box.uncheckedParameter = "unchecked";
        });
        Assert.Equal(new object[] { "checked" }, receiver.values);
        // Each click flips selected and sends the message for the new state. The mouse is still
        // over the box, so the hover texture for that state shows.
        Click(400, 300);
        Assert.False(box.selected);
        Assert.Equal("hover off", box.guiTexture.texture.name);
        Click(400, 300);
        Assert.True(box.selected);
        Assert.Equal("hover on", box.guiTexture.texture.name);
        Assert.Equal(new object[] { "checked", "unchecked", "checked" }, receiver.values);
    }

    [Fact]
    public void ChoosingARadioButtonDeselectsTheOthersAndSendsItsParameter()
    {
        RadioButton[] radios = null;
        Scene(() =>
        {
            // Viewport x values of 0.25, 0.5 and 0.75 put the three buttons at screen x 200, 400
            // and 600, so (400, 300) hits Radio1 only.
            radios = Enumerable.Range(0, 3).Select(i => Element("Radio" + i, 0.25f * (i + 1), 0.5f, 20, 20).gameObject.AddComponent<RadioButton>()).ToArray();
            foreach (RadioButton radio in radios)
            {
                radio.defaultTexture = Tex("off");
                radio.hoverTexture = Tex("on");
                radio.clickedTexture = Tex("clicked");
                radio.receiver = receiver.gameObject;
                radio.functionName = "Receive";
                // Each radio sends its own object name, so the recorded list shows which one was
                // chosen.
                radio.parameter = radio.name;
                // Every radio lists the other two as the options to deselect.
                radio.otherOptions = radios.Where(r => r != radio).Select(r => r.gameObject).ToArray();
            }
            // Radio0 starts selected and reports "Radio0" at start-up, which is the first recorded
            // value.
            radios[0].selected = true;
        });
        Click(400, 300);
        Assert.Equal(new[] { false, true, false }, radios.Select(r => r.selected));
        Assert.Equal("off", radios[0].guiTexture.texture.name);
        Assert.Equal(new object[] { "Radio0", "Radio1" }, receiver.values);
    }

    [Fact]
    public void DropDownOpensItsListAndTheChosenOptionTakesTheButton()
    {
        DropDownMenu menu = null;
        DropDownOption[] options = null;
        Scene(() =>
        {
            menu = Element("Menu", 0.5f, 0.8f, 100, 30).gameObject.AddComponent<DropDownMenu>();
            options = new[] { "Low", "Medium", "High" }.Select(d =>
            {
                // All options begin stacked at the screen centre on z 1; the menu moves them
                // itself.
                DropDownOption option = Element(d, 0.5f, 0.5f, 100, 30, 1).gameObject.AddComponent<DropDownOption>();
                option.description = d;
                option.dropDownMenu = menu;
                return option;
            }).ToArray();
            menu.options = options;
            menu.selectedOption = options[0];
            menu.receiver = receiver.gameObject;
            menu.functionName = "Receive";
        });
        // The checks that follow are made after this extra frame: the chosen option is the only
        // visible one and sits at the menu's y of 0.8.
        Host.Frame();
        Assert.Equal(new object[] { "Low" }, receiver.values);
        Assert.Equal(new[] { true, false, false }, options.Select(o => o.guiTexture.enabled));
        Assert.Equal(0.8f, options[0].transform.position.y, 4);

        // The menu at viewport y 0.8 is at screen y 480. Opening it shows all three options, each
        // 30 pixels (0.05 of 600) below the one before, starting one height below the menu: 0.75,
        // 0.7 and 0.65.
        Click(400, 480);
        Assert.All(options, o => Assert.True(o.guiTexture.enabled));
        Assert.Equal(new[] { 0.75f, 0.7f, 0.65f }, options.Select(o => (float)System.Math.Round(o.transform.position.y, 4)));

        // Screen y 390 is viewport 0.65, which is the third option, "High". It then takes the
        // menu's place at 0.8 and is sent.
        Click(400, 390);
        Assert.Equal(options[2], menu.selectedOption);
        Assert.Equal(new[] { false, false, true }, options.Select(o => o.guiTexture.enabled));
        Assert.Equal(0.8f, options[2].transform.position.y, 4);
        Assert.Equal(new object[] { "Low", "High" }, receiver.values);

        // Listing upward uses the same 0.05 steps above the menu: 0.85, 0.9 and 0.95.
        menu.direction = listDirection.Up;
        Click(400, 480);
        Assert.Equal(new[] { 0.85f, 0.9f, 0.95f }, options.Select(o => (float)System.Math.Round(o.transform.position.y, 4)));
    }

    [Fact]
    public void SliderDraggingGivesAValueInRangeAndSetValuePlacesTheButton()
    {
        Slider slider = null;
        Scene(() =>
        {
            // The bar spans screen x 300 to 500. The test expects a range of 0 to 100, so each
            // pixel along the bar is half a unit.
            GUITexture bar = Element("Bar", 0.5f, 0.5f, 200, 10);
            GUITexture knob = Element("Knob", 0.5f, 0.5f, 20, 20, 1);
            slider = knob.gameObject.AddComponent<Slider>();
            slider.sliderBar = bar;
            slider.sliderButton = knob;
            slider.sliderValue = Add<GUIText>("Value");
            // A value of 25 places the knob a quarter of the way along the bar, at x = 300 + 0.25
            // * 200 = 350.
            slider.currentValue = 25;
            slider.receiver = receiver.gameObject;
            slider.functionName = "Receive";
        });
        Host.Frame();
        Assert.Equal(350f, slider.sliderButton.GetScreenRect().center.x, 2);
        Assert.Equal("25", slider.sliderValue.text);

        Mouse(350, 300);
        Down();
        // Dragging to x 445 gives (445 - 300) / 200 * 100 = 72.5. The text shows only the whole
        // part, "72", and the knob keeps y 0.5 although the mouse moved to y 320.
        Mouse(445, 320);
        Assert.Equal(72.5f, slider.currentValue, 2);
        Assert.Equal("72", slider.sliderValue.text);
        Assert.Equal(0.5f, slider.transform.position.y, 4);
        // Past the bar's end the value stops at 100, and that value is sent on release.
        Mouse(2000, 300);
        Assert.Equal(100f, slider.currentValue, 2);
        Up();
        Assert.Equal(100f, (float)receiver.values.Last(), 2);

        // SetValue clamps -20 to 0, which puts the knob at the bar's left end, x 300.
        slider.SetValue(-20);
        Assert.Equal(300f, slider.sliderButton.GetScreenRect().center.x, 2);
        Assert.Equal("0", slider.sliderValue.text);
        // GetValue sends the current value to the receiver.
        slider.GetValue();
        Assert.Equal(0f, (float)receiver.values.Last());
    }

    /// <summary>
    /// Sets up a TextArea on the given texture, with 10-pixel buffers, an empty start text and the
    /// recorder as its receiver. Both text-area tests use it.
    /// </summary>
    TextArea MakeTextArea(GUITexture area)
    {
        TextArea textArea = area.gameObject.AddComponent<TextArea>();
        textArea.textArea = area;
        textArea.text = Add<GUIText>("Text");
        textArea.text.fontSize = 20;
        textArea.defaultTexture = Tex("plain");
        textArea.selectedTexture = Tex("selected");
        // Buffers of 10 keep the text 10 pixels inside the area's left and top edges.
        textArea.xBuffer = textArea.yBuffer = 10;
        textArea.initialText = "";
        textArea.receiver = receiver.gameObject;
        textArea.functionName = "Receive";
        return textArea;
    }

    [Fact]
    public void TextAreaTakesTypingWrapsItAndSendsItOnEnter()
    {
        TextArea area = null;
        // The 200x100 area covers screen x 300 to 500 and y 250 to 350.
        Scene(() => area = MakeTextArea(Element("Area", 0.5f, 0.5f, 200, 100)));
        // Typing before the area is selected is dropped.
        Type("ignored");
        // (400, 260) lies inside the area, near its bottom edge, so this click selects it.
        Click(400, 260);
        Assert.Equal("selected", area.textArea.texture.name);
        Type("aaaa bbbb cccc dddd eeee");
        // Words that would pass the right edge wrap onto a new line in the shown text.
        Assert.Equal("aaaa bbbb cccc\ndddd eeee", area.text.text);
        // xMin 310 is the left edge 300 plus xBuffer; yMax 340 is the top 350 less yBuffer.
        Assert.Equal(310f, area.text.GetScreenRect().xMin, 2);
        Assert.Equal(340f, area.text.GetScreenRect().yMax, 2);
        Type("\b\b");
        Assert.Equal("aaaa bbbb cccc\ndddd eee", area.text.text);
        // Enter sends the text as displayed, including the wrap newline.
        Type("\n");
        Assert.Equal(new object[] { "aaaa bbbb cccc\ndddd eee" }, receiver.values);

        // Clicking outside deselects the area, and typing after that leaves the text unchanged.
        Click(100, 100);
        Assert.Equal("plain", area.textArea.texture.name);
        Type("zz");
        Assert.Equal("aaaa bbbb cccc\ndddd eee", area.text.text);
        // These two calls leave two more messages, both "one two".
        area.EnterText("one two");
        area.RetrieveText();
        Assert.Equal(new object[] { "aaaa bbbb cccc\ndddd eee", "one two", "one two" }, receiver.values);
    }

    [Fact]
    public void TextBoxScrollsToKeepTheEndAndSendsTheFullText()
    {
        TextBox box = null;
        Scene(() =>
        {
            // The 100x30 box covers screen x 350 to 450.
            GUITexture back = Element("Box", 0.5f, 0.5f, 100, 30);
            box = back.gameObject.AddComponent<TextBox>();
            box.textBox = back;
            box.text = Add<GUIText>("Text");
            box.text.fontSize = 20;
            box.endBuffer = 5;
            box.defaultTexture = Tex("plain");
            box.selectedTexture = Tex("selected");
            box.receiver = receiver.gameObject;
            box.functionName = "Receive";
        });
        Click(400, 300);
        Assert.Equal("selected", box.textBox.texture.name);
        // Twelve characters do not fit, so only the end, "defghijkl", is shown while the full text
        // is kept.
        Type("abcdefghijkl");
        Assert.Equal("defghijkl", box.text.text);
        // After a backspace the visible window shifts back by one, keeping the last characters in
        // view.
        Type("\b");
        Assert.Equal("cdefghijk", box.text.text);
        // Enter sends the full text, not the shown part.
        Type("\n");
        Assert.Equal(new object[] { "abcdefghijk" }, receiver.values);
        // The text starts at the box's left edge of 350 plus endBuffer 5.
        Assert.Equal(355f, box.text.GetScreenRect().xMin, 2);
        // After deselecting, typed text is ignored, but RetrieveText still sends the full text.
        Click(100, 100);
        Type("x");
        Assert.Equal("cdefghijk", box.text.text);
        box.RetrieveText();
        Assert.Equal("abcdefghijk", receiver.values.Last());
    }

    [Fact]
    public void AutoScaleGUITextFollowsTheScreenAndSitsOnItsAnchor()
    {
        AutoScaleGUIText title = null, unset = null, wide = null, tall = null;
        Scene(() =>
        {
            wide = Add<AutoScaleGUIText>("Wide");
            tall = Add<AutoScaleGUIText>("Tall");
            foreach (AutoScaleGUIText scaled in new[] { wide, tall })
            {
                scaled.GetComponent<GUIText>().text = "Text";
                scaled.defaultScaleX = scaled.defaultScaleY = 1;
                scaled.defaultFontSize = 20;
            }
            wide.defaultScreenWidth = 400;
            wide.defaultScreenHeight = 300;
            // A portrait design on the wider screen takes the screen's full height.
            tall.defaultScreenWidth = 400;
            tall.defaultScreenHeight = 800;
            tall.keepAspectRatio = true;
            title = Add<AutoScaleGUIText>("Title");
            title.GetComponent<GUIText>().text = "Title";
            title.transform.position = new Vector3(0.5f, 0.5f, 0);
            title.defaultScreenWidth = 400;
            title.defaultScreenHeight = 300;
            title.defaultScaleX = title.defaultScaleY = 1;
            title.defaultFontSize = 20;
            title.keepAspectRatio = true;
            title.anchor = alignment.topCenter;
            title.yOffset = 0.1f;
            unset = Add<AutoScaleGUIText>("Unset");
            unset.defaultFontSize = 20;
        });
        GUIText text = title.GetComponent<GUIText>();
        // A 400x300 design on the 800x600 screen gives a factor of 2 on each axis: scale (2, 2, 1)
        // and font size 20 * 2 = 40.
        Near(new Vector3(2, 2, 1), title.transform.localScale);
        Assert.Equal(40, text.fontSize);
        // The topCenter anchor with yOffset 0.1 puts the text at viewport (0.5, 0.9), 0.1 below
        // the top, replacing the position set earlier.
        Near(new Vector3(0.5f, 0.9f, 0), title.transform.position);
        Assert.Equal(-50f, text.pixelOffset.x, 3);
        Near(new Vector3(2, 2, 1), wide.transform.localScale);
        // Width gives 800 / 400 = 2 but height gives 600 / 800 = 0.75. With the aspect kept, the
        // smaller factor wins, so the font is 20 * 0.75 = 15.
        Assert.Equal(15, tall.GetComponent<GUIText>().fontSize);

        // At 1600x1200 the factor is 4 and is applied to the design values: font 20 * 4 = 80, not
        // the previous 40 doubled again.
        Screen.width = 1600;
        Screen.height = 1200;
        Host.Frame();
        Near(new Vector3(4, 4, 1), title.transform.localScale);
        Assert.Equal(80, text.fontSize);
        // The pixel offset of -50 doubles to -100 along with the scale, so it follows the screen
        // as well.
        Assert.Equal(-100f, text.pixelOffset.x, 3);
        Near(new Vector3(4, 4, 1), wide.transform.localScale);
        // Back at 800x600 the factor returns to 2, so scaling is recomputed each frame from the
        // design values.
        Screen.width = 800;
        Screen.height = 600;
        Host.Frame();
        Near(new Vector3(2, 2, 1), wide.transform.localScale);

        // Without default scale values, Unset keeps scale 1 and logs exactly one error that names
        // the object.
        Assert.Equal(new Vector3(1, 1, 1), unset.transform.localScale);
        Assert.Single(Host.Errors, "Error: Please assign default scale values to Unset (AutoScaleGUIText.js)");
    }

    [Fact]
    public void AutoScaleRescalesTheInsetAndATextAreaOnItsBuffers()
    {
        AutoScale scale = null;
        TextArea area = null;
        Scene(() =>
        {
            GUITexture back = Element("Area", 0.5f, 0.5f, 100, 40);
            scale = back.gameObject.AddComponent<AutoScale>();
            scale.defaultScreenWidth = 400;
            scale.defaultScreenHeight = 300;
            area = MakeTextArea(back);
        });
        // The 100x40 inset doubles from the 400x300 design to 200x80 and stays centred; xBuffer 10
        // becomes 20.
        Assert.Equal(new Rect(-100, -40, 200, 80), scale.guiTexture.pixelInset);
        Assert.Equal(20f, area.xBuffer);
        // Only the width changes: the x factor is 1600 / 400 = 4 while y stays at 600 / 300 = 2.
        // Inset and buffers are scaled from their design values, so 100 * 4 = 400 and 10 * 4 = 40.
        Screen.width = 1600;
        Host.Frame();
        Assert.Equal(new Rect(-200, -40, 400, 80), scale.guiTexture.pixelInset);
        Assert.Equal(40f, area.xBuffer);
        Assert.Equal(20f, area.yBuffer);

        // Keeping the aspect, both axes take the smaller change: from 4x2 of the design to 2x1.
        scale.keepAspectRatio = true;
        Screen.width = 800;
        Screen.height = 300;
        Host.Frame();
        Assert.Equal(new Rect(-100, -20, 200, 40), scale.guiTexture.pixelInset);
    }

    [Fact]
    public void ClickAndDragMovesTheElementInsideTheScreen()
    {
        GUITexture element = null;
        Scene(() => (element = Element("Handle", 0.5f, 0.5f, 40, 40)).gameObject.AddComponent<ClickAndDrag>());
        Mouse(400, 300);
        Down();
        // Moving 80 and 60 pixels is 80 / 800 = 0.1 and 60 / 600 = 0.1 of the viewport, so the
        // element goes from 0.5 to 0.6 on each axis.
        Mouse(480, 360);
        Near(new Vector3(0.6f, 0.6f, 0), element.transform.position);
        // Far outside the screen, the position is clamped to the viewport edges, x 1 and y 0, and
        // z stays 0.
        Mouse(2000, -500);
        Up();
        Assert.Equal(new Vector3(1, 0, 0), element.transform.position);
    }

    [Fact]
    public void NullRotationZeroesAnyRotationEachFrame()
    {
        NullRotation still = null;
        Scene(() => still = Add<NullRotation>("Still"));
        // Each frame brings the rotation back to identity, whatever it was set to.
        still.transform.rotation = Quaternion.Euler(30, 40, 50);
        Host.Frame();
        Near(Vector3.forward, still.transform.forward);
        Near(Vector3.zero, still.transform.eulerAngles);
        still.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        Near(Vector3.zero, still.transform.eulerAngles);
    }

    [Fact]
    public void ScoreIsTwiceTheEscapesLessTheHitsAndIsDrawn()
    {
        // These counters are static, so the test sets them before building the scene and puts them
        // back to 0 at the end.
        aiAnimationController.backhandCount = 3;
        aiAnimationController.reachHitCount = 2;
        scoreCalc score = null;
        Scene(() => score = Add<scoreCalc>("Player"));
        Host.Frame();
        // Hits of 3 and escapes of 2 give 2 * 2 - 3 = 1. The label shows the counts as "times Hit"
        // and "escapes".
        Assert.Equal(1f, score.score);
        // Exactly one label is drawn. Its time-played part varies and is not checked.
        Assert.StartsWith("Total times Hit: 3\nTotal escapes: 2\nTime played: ", Host.Labels.Single());
        Assert.EndsWith("\nTotal Score: 1", Host.Labels.Single());
        aiAnimationController.backhandCount = 0;
        aiAnimationController.reachHitCount = 0;
    }
}
