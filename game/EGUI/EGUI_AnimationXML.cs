/*
 * Converts GUI animations to and from a flat XML form. AnimationKeyXML and AnimationXML mirror
 * AnimationKey and EGUI_Animation using only plain numeric and boolean fields, splitting colors
 * and vectors into separate floats so XmlSerializer can write them. AnimationContainerXML holds
 * the list and reads or writes it from a file or a string. It also converts each entry in either
 * direction. Loading is Load or LoadFromText followed by AnimationXML_to_EGUIAnimation for each
 * entry, and saving is EGUIAnimation_to_AnimationXML followed by Save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Keeps XML information about animation keys.
/// </summary>
[System.Serializable]
public class AnimationKeyXML
{
    /// <summary>
    /// Seconds spent moving from this key to the next; EGUI_Animation.Init later replaces zero or
    /// negative values with 0.1 and multiplies the time by the speed modifier.
    /// </summary>
    public float animationTime;
    /// <summary>
    /// The four color channels are stored separately and recombined into one Color on load; all
    /// four at zero is treated by Init as unset and becomes white.
    /// </summary>
    public float color_R;
    public float color_G;
    public float color_B;
    public float color_A;
    /// <summary>
    /// Position is a fraction of the parent's size, not world units, since EGUI_Animation
    /// multiplies it by the parent or screen size.
    /// </summary>
    public float position_X;
    public float position_Y;
    public float rotation;
    public float scale_X;
    public float scale_Y;
}

/// <summary>
/// Keeps XML information about animations.
/// </summary>
[System.Serializable]
public class AnimationXML
{
    /// <summary>
    /// Written as an XML attribute holding the AnimationType's position in the enum, so 3 means
    /// Hide; reordering that enum changes what stored files mean.
    /// </summary>
    [XmlAttribute("type")]
    public int type;
    public bool looped;
    public bool animatePosition;
    public bool animateRotation;
    public bool animateScale;
    public bool animateColor;
    public AnimationKeyXML[] animationKeys;
}

/// <summary>
/// Container class for parsing xml information about animations.
/// </summary>
[System.Serializable]
[XmlRoot("AnimationsCollectionXML")]
public class AnimationContainerXML
{
    /// <summary>
    /// Serializes as an AnimationsXML element wrapping one AnimationXML element per entry.
    /// </summary>
    [XmlArray("AnimationsXML")]
    [XmlArrayItem("AnimationXML")]
    public List<AnimationXML> Animations;
    
    /// <summary>
    /// Saves this instance XML to file.
    /// </summary>
    /// <param name='path'>
    /// File path.
    /// </param>
    public virtual void Save(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(AnimationContainerXML));
        // FileMode.Create replaces any existing file at the path.
        Stream stream = new FileStream(path, FileMode.Create);
        serializer.Serialize(stream, this);
        stream.Close();
    }
    
    /// <summary>
    /// Loads the XML file and returns AnimationContainerXML class.
    /// </summary>
    /// <returns>
    /// XML container.
    /// </returns>
    /// <param name='path'>
    /// File path.
    /// </param>
    public static AnimationContainerXML Load(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(AnimationContainerXML));
        // FileMode.Open requires the file to exist; the as-cast yields null instead of throwing if
        // the result is not this type.
        using (Stream stream = new FileStream(path, FileMode.Open))
            return serializer.Deserialize(stream) as AnimationContainerXML;
    }
    public static AnimationContainerXML LoadFromText( string text ) {
        var serializer = new XmlSerializer( typeof( AnimationContainerXML ) );
        // Same as Load, but parses XML held in a string rather than a file.
        return serializer.Deserialize( new StringReader( text ) ) as AnimationContainerXML;        
    }

    /// <summary>
    /// Parses the specified animationXML and returns EGUI_Animation.
    /// </summary>
    /// <returns>
    /// EGUI_Animation object.
    /// </returns>
    /// <param name='animationXML'>
    /// XML container.
    /// </param>
    public virtual EGUI_Animation AnimationXML_to_EGUIAnimation(AnimationXML animationXML)
    {
        // The parameterless constructor leaves the animation marked finished with all four animate
        // flags on, and the copied flags then overwrite those flags.
        EGUI_Animation animationEGUI = new EGUI_Animation();
        animationEGUI.type = (AnimationType)animationXML.type;
        animationEGUI.looped = animationXML.looped;
        animationEGUI.animatePosition = animationXML.animatePosition;
        animationEGUI.animateRotation = animationXML.animateRotation;
        animationEGUI.animateScale = animationXML.animateScale;
        animationEGUI.animateColor = animationXML.animateColor;

        // Keys are copied as given; zero colors, scales and times are only replaced with defaults
        // later, when Init runs.
        animationEGUI.animationKeys = new AnimationKey[animationXML.animationKeys.Length];
        for(int i = 0; i < animationEGUI.animationKeys.Length; i++)
        {
            animationEGUI.animationKeys[i] = new AnimationKey();
            animationEGUI.animationKeys[i].animationTime = animationXML.animationKeys[i].animationTime;
            animationEGUI.animationKeys[i].color = new Color(animationXML.animationKeys[i].color_R,
                                                          animationXML.animationKeys[i].color_G,
                                                          animationXML.animationKeys[i].color_B,
                                                          animationXML.animationKeys[i].color_A);
            animationEGUI.animationKeys[i].position = new Vector2(animationXML.animationKeys[i].position_X,
                                                               animationXML.animationKeys[i].position_Y);
            animationEGUI.animationKeys[i].rotation = animationXML.animationKeys[i].rotation;
            animationEGUI.animationKeys[i].scale = new Vector2(animationXML.animationKeys[i].scale_X,
                                                   animationXML.animationKeys[i].scale_Y);
        }
        return animationEGUI;                                  
    }

    /// <summary>
    /// Reverses process of AnimationXML_to_EGUIAnimation function.
    /// </summary>
    /// <returns>
    /// XML container.
    /// </returns>
    /// <param name='animationEGUI'>
    /// EGUI_Animation object.
    /// </param>
    public virtual AnimationXML EGUIAnimation_to_AnimationXML(EGUI_Animation animationEGUI)
    {
        AnimationXML animationXML = new AnimationXML();
        // Reverses the load conversion; only public settings and keys are written, never playback
        // state such as the current key or start time.
        animationXML.type = (int)animationEGUI.type;
        animationXML.looped = animationEGUI.looped;
        animationXML.animatePosition = animationEGUI.animatePosition;
        animationXML.animateRotation = animationEGUI.animateRotation;
        animationXML.animateScale = animationEGUI.animateScale;
        animationXML.animateColor = animationEGUI.animateColor;
        // Keys are read as they currently are, so an animation that has already been through Init
        // or Prepare is saved with its speed-scaled times, filled-in defaults and overwritten last
        // key.
        animationXML.animationKeys = new AnimationKeyXML[animationEGUI.animationKeys.Length];
        for(int i = 0; i < animationXML.animationKeys.Length; i++)
        {
            animationXML.animationKeys[i] = new AnimationKeyXML();
            animationXML.animationKeys[i].animationTime = animationEGUI.animationKeys[i].animationTime;
            animationXML.animationKeys[i].color_R = animationEGUI.animationKeys[i].color.r;
            animationXML.animationKeys[i].color_G = animationEGUI.animationKeys[i].color.g;
            animationXML.animationKeys[i].color_B = animationEGUI.animationKeys[i].color.b;
            animationXML.animationKeys[i].color_A = animationEGUI.animationKeys[i].color.a;
            animationXML.animationKeys[i].position_X = animationEGUI.animationKeys[i].position.x;
            animationXML.animationKeys[i].position_Y = animationEGUI.animationKeys[i].position.y;
            animationXML.animationKeys[i].rotation = animationEGUI.animationKeys[i].rotation;
            animationXML.animationKeys[i].scale_X = animationEGUI.animationKeys[i].scale.x;
            animationXML.animationKeys[i].scale_Y = animationEGUI.animationKeys[i].scale.y;
        }
        return animationXML;        
    }
}
