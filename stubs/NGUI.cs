// Stand-in for the NGUI library (not served by any registry): the widgets the scripts read and
// write, as plain components. Drawing is the host's `show` command.
using UnityEngine;

public class UILabel : Behaviour
{
    public string text = "";
    public Color color = new Color(1f, 1f, 1f);
}

public class UISprite : Behaviour
{
    public string spriteName = "";
    public float alpha = 1f;
}

public class UISlicedSprite : UISprite { }

public class UISlider : Behaviour
{
    public float sliderValue;
}

public class UIPanel : Behaviour
{
    public Vector4 clipRange;
}
