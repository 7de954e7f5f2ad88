/*
 * Scrolls a vertical column of avatars one step up or down per swipe or arrow key and shows the
 * details of the avatar that ends up at the centre. A step sets a target one unit above or below
 * the parent transform and raises run; Update then eases the parent toward it through move, and on
 * arrival it snaps, picks the avatar near world y 0 and shifts avatars that left the band by ten
 * units. Reset must run before the first step: its first call records the avatars' starting local
 * positions, and every call restores them. New steps are ignored while a move is under way.
 */
using UnityEngine;

public class ChooseAvatarRoullete : MonoBehaviour
{
    public Transform avatarTransform;
    private Vector3 newPosition;
    public Transform[] avatars;
    /// <summary>
    /// True from the moment a step sets a target until move snaps onto it; DownAvatars and
    /// UpAvatars do nothing while it is set.
    /// </summary>
    private bool run = false;
    /// <summary>
    /// Filled once, on the first Reset, and read back on every Reset to undo scrolling.
    /// </summary>
    private Vector3[] startPostionAvatar;

    public bool firstInit;
    /// <summary>
    /// One-based: the avatar at array index i is stored as i + 1, and this value indexes
    /// avatarInfoGood directly.
    /// </summary>
    private int _currentAvatar;
    public LevelMenuSwipe _swipeAvatar;
    public TextMesh nameText;
    public TextMesh origonText;
    public TextMesh motoText;
    public TextMesh ageText;
    public MenuController MenuController;

    protected void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so toggling the menu never stacks
        // them; a left swipe scrolls down, a right swipe scrolls up.
        _swipeAvatar.OnSwipeLeft += DownAvatars;
        _swipeAvatar.OnSwipeRight += UpAvatars;
    }

    void OnDisable()
    {
        _swipeAvatar.OnSwipeLeft -= DownAvatars;
        _swipeAvatar.OnSwipeRight -= UpAvatars;
    }

    /// <summary>
    /// Copies each local position into the same index of vector, which must be at least as long as
    /// _objects.
    /// </summary>
    private void savePosition(Transform[] _objects, Vector3[] vector)
    {
        for (int i = 0; i < _objects.Length; i++)
        {
            vector[i] = _objects[i].localPosition;
        }
    }
    
    private void setFirstPosition(Transform[] _objects, Vector3[] vector)
    {
        for (int i = 0; i < _objects.Length; i++)
        {
            _objects[i].localPosition = vector[i];
        }
    }

    private void firstInitPosition()
    {
        startPostionAvatar = new Vector3[avatars.Length];
        savePosition(avatars, startPostionAvatar);
    }

    /// <summary>
    /// Puts the parent back at world y 0 and sets the target equal to it, so move has no distance
    /// left, then shows the entry for index 1.
    /// </summary>
    public void Reset()
    {
        if (!firstInit)
        {
            firstInitPosition();
            firstInit = true;
        }


		avatarTransform.position=VectorUtils.SetY(avatarTransform.position,0);

        newPosition = avatarTransform.position;
        _currentAvatar = 1;

        setFirstPosition(avatars, startPostionAvatar);

        InputInformation(AvatarInformation.instance.avatarInfoGood[_currentAvatar]);
    }

    void Update()
    {
        if (run)

        {
            move();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            DownAvatars();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            UpAvatars();
        }
    }

    void move()
    {
        // Speed is two units per second, so a one-unit step takes about half a second.
        avatarTransform.position = Vector3.MoveTowards(avatarTransform.position, newPosition, Time.deltaTime * 2);

        // The two checks form a window of ±0.001 around the target y; only inside it does the step
        // finish.
        if (avatarTransform.position.y < newPosition.y + 0.001f)
        {
            if (avatarTransform.position.y > newPosition.y - 0.001f)
            {
                avatarTransform.position = newPosition;
                // The centre avatar is picked before any shifting; shifting only touches avatars
                // at y 2 or above or -7 or below, so it never moves one within 0.1 of zero.
                CheckAvatarIndex();
                checkPosition(avatars);
                run = false;
            }

        }

    }

    /// <summary>
    /// Works in world space and sets z to -0.1 on each moved avatar. For example y 3.5 becomes
    /// -6.5, and y -8 becomes 2.
    /// </summary>
    void checkPosition(Transform[] _objects)
    {
        for (int i = 0; i < avatars.Length; i++)
        {
            if (avatars[i].position.y >= 2.0f)
            {
                avatars[i].position = new Vector3(avatars[i].position.x, avatars[i].position.y - 10, -0.1f);
            }
            if (avatars[i].position.y <= -7f)
            {
                avatars[i].position = new Vector3(avatars[i].position.x, avatars[i].position.y + 10, -0.1f);
            }
        }
    }

    void SelectAvatar()
    {
        // Stores the one-based index in the shared global values before returning to the previous
        // menu.
        _globalValues.avatarIndex = _currentAvatar;

        this.MenuController.BackMenu();
    }

    private GlobalValues _globalValues
    {
        get { return GameFacade.globalValues; }
    }

    public void DownAvatars()
    {

        if (run == false)
        {
            // The target is measured from where the parent is now; since steps only start when run
            // is false, that is the last snapped position.
            newPosition = new Vector3(avatarTransform.position.x, avatarTransform.position.y - 1, avatarTransform.position.z);
            run = true;
            PlaySound(avatars, false);
        }

    }

    public void UpAvatars()
    {

        if (run == false)
        {
            newPosition = new Vector3(avatarTransform.position.x, avatarTransform.position.y + 1, avatarTransform.position.z);
            run = true;
            PlaySound(avatars, false);
        }

    }

    /// <summary>
    /// The first avatar within ±0.1 of world y 0 wins: if avatars[2] sits at 0.05, the index
    /// becomes 3. If none qualifies, index and texts stay as they were.
    /// </summary>
    public void CheckAvatarIndex()
    {
        PlaySound(avatars, true);
        for (int i = 0; i < avatars.Length; i++)
        {
            if (avatars[i].position.y <= 0.1f && avatars[i].position.y >= -0.1f)
            {
                _currentAvatar = i+1;
                InputInformation(AvatarInformation.instance.avatarInfoGood[_currentAvatar]);
                return;
            }
        }
    }

    public void InputInformation(AvatarInfo info)
    {
        nameText.text = info.name;
        origonText.text = info.origon;
        motoText.text = info.moto;
        ageText.text = info.age;
    }

    public void PlaySound(Transform[] _objects, bool play)
    {
    }
}
