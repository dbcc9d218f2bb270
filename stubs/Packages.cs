// Stand-ins of the packages the game uses beside the engine: TextMeshPro (TMPro), Cinemachine,
// the Universal render pipeline's volumes (UnityEngine.Rendering, UnityEngine.Rendering.Universal),
// and the two namespaces src/ only names (UnityEngine.Networking, UnityEngine.Animations).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Justified }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float fontSize = 36;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
        /// <summary>
        /// Only ActivateInputField and Select set this, and nothing sets it back to false.
        /// TextMeshPro's field loses focus on deselection or DeactivateInputField.
        /// </summary>
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
        public override void Select() => isFocused = true;
    }
}

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineComponentBase : Behaviour { }

    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_ScreenX = 0.5f;
        public float m_ScreenY = 0.5f;
    }

    /// <summary>Holds the lens and its pipeline components; nothing is rendered.</summary>
    public class CinemachineVirtualCamera : Behaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60 };
        public Transform Follow;
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
        /// <summary>
        /// Both calls use this camera's own GameObject, while Cinemachine keeps pipeline components
        /// on a hidden child.
        /// </summary>
        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase => gameObject.AddComponent<T>();
    }
}

namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        public T value;
        public VolumeParameter(T value) { this.value = value; }
    }

    public class FloatParameter : VolumeParameter<float> { public FloatParameter(float value) : base(value) { } }
    public class ColorParameter : VolumeParameter<Color> { public ColorParameter(Color value) : base(value) { } }

    public class VolumeComponent { }

    public class VolumeProfile : Object
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();
        /// <summary>
        /// overrides is ignored and a duplicate type is added again, while Unity's
        /// VolumeProfile.Add throws for a type already in the profile.
        /// </summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent, new() { var c = new T(); components.Add(c); return c; }
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class FilmGrain : VolumeComponent { public FloatParameter intensity = new FloatParameter(0); }
    public class ChromaticAberration : VolumeComponent { public FloatParameter intensity = new FloatParameter(0); }
    public class Bloom : VolumeComponent { public FloatParameter intensity = new FloatParameter(0); }
    public class WhiteBalance : VolumeComponent { public FloatParameter temperature = new FloatParameter(0); }
    public class Vignette : VolumeComponent
    {
        public ColorParameter color = new ColorParameter(Color.black);
        public FloatParameter intensity = new FloatParameter(0);
    }
    public class ColorAdjustments : VolumeComponent
    {
        public FloatParameter postExposure = new FloatParameter(0);
        public FloatParameter contrast = new FloatParameter(0);
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Named by a using in src/ only.</summary>
    public class UnityWebRequest { }
}

namespace UnityEngine.Animations
{
    /// <summary>Named by a using in src/ only.</summary>
    public class PositionConstraint { }
}
