// Stand-in for the 2D sprite/UI kit (tk2d): sprites with a collection, colour and scale; a
// collection of sprite names with one sprite size; an animator whose clips end after their length;
// buttons and UI items that are enabled or not; a toggle group and a check box that keep their
// shown state. Nothing is drawn; a collection knows any sprite name asked of it (blank art).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();
    public Vector2 spriteSize = new Vector2(1, 1);

    public int GetSpriteIdByName(string name)
    {
        if (!spriteNames.Contains(name)) spriteNames.Add(name);
        return spriteNames.IndexOf(name);
    }
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    internal Vector3 size { get { return Collection == null ? new Vector3(1, 1, 0) : new Vector3(Collection.spriteSize.x, Collection.spriteSize.y, 0); } }

    public int GetSpriteIdByName(string name) { return Collection == null ? 0 : Collection.GetSpriteIdByName(name); }
    public void SetSprite(string name) { spriteId = GetSpriteIdByName(name); }
    public void SetSprite(tk2dSpriteCollectionData collection, string name)
    {
        Collection = collection;
        SetSprite(name);
    }
}

public class tk2dSprite : tk2dBaseSprite { }
public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dAnimatedSprite : tk2dSprite
{
    public bool Playing { get; private set; }
    public void Play() { Playing = true; }
    public void Stop() { Playing = false; }
}

[Serializable]
public class tk2dSpriteAnimationClip
{
    public string name = "";
    public float length = 1;
}

/// <summary>Plays a clip for its length, then raises AnimationCompleted.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
    public event Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip current;
    float endTime;

    public bool Playing { get { return current != null; } }
    public void Play() { Play(clips.Count > 0 ? clips[0].name : "default"); }
    public void Play(string name)
    {
        current = clips.FirstOrDefault(c => c.name == name);
        if (current == null) clips.Add(current = new tk2dSpriteAnimationClip { name = name });
        endTime = Time.time + current.length;
    }
    public void Stop() { current = null; }

    void Update()
    {
        if (current == null || Time.time < endTime) return;
        tk2dSpriteAnimationClip clip = current;
        current = null;
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}

public class tk2dButton : MonoBehaviour { }
public class tk2dUIItem : MonoBehaviour { }

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    public tk2dUIItem[] ToggleBtns = new tk2dUIItem[0];
    public int SelectedIndex { get; set; }
}

public class tk2dUICheckBoxControl : MonoBehaviour
{
    public bool IsOn { get; private set; }
    public void StateChange(bool on) { IsOn = on; }
}
