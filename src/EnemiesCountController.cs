using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the level's enemies by section: the enemies below separators[0] are section 0, and so on.
/// Section k open lets the camera go up to separators[k]; k = separators.Count is the finish.
/// </summary>
public class EnemiesCountController
{
    private static EnemiesCountController _instance = new EnemiesCountController();
    private Dictionary<GameObject, int> _enemies = new Dictionary<GameObject, int>();
    private int _openSection;

    public List<float> separators = new List<float>();
    public bool couldFinish;
    public event Action<int> SeparatorsChanged;

    private EnemiesCountController()
    {
    }

    public static EnemiesCountController instance
    {
        get { return _instance; }
    }

    public void Reset()
    {
        _enemies.Clear();
        separators.Clear();
        _openSection = 0;
        couldFinish = false;
    }

    public void AddSeparator(Vector3 position)
    {
        separators.Add(position.y);
        separators.Sort();
    }

    public void AddEnemies(GameObject enemy)
    {
        _enemies[enemy] = 0;
    }

    /// <summary>
    /// Objects that were never counted are ignored.
    /// </summary>
    public void RemoveEnemies(GameObject enemy)
    {
        if (!_enemies.Remove(enemy))
        {
            return;
        }
        couldFinish = _enemies.Count == 0;
        OpenSection();
    }

    /// <summary>
    /// Puts each counted enemy into the section its height falls in, then opens the first section
    /// that holds enemies.
    /// </summary>
    public void LinkSeparatorEnemies()
    {
        foreach (GameObject enemy in new List<GameObject>(_enemies.Keys))
        {
            int section = 0;
            while (section < separators.Count && separators[section] < enemy.transform.position.y)
            {
                section++;
            }
            _enemies[enemy] = section;
        }
        couldFinish = _enemies.Count == 0;
        OpenSection();
    }

    private void OpenSection()
    {
        while (_openSection < separators.Count && !_enemies.ContainsValue(_openSection))
        {
            _openSection++;
        }
        GameFacade.instance.gameController.StartCoroutine(RaiseChanged(_openSection));
    }

    /// <summary>
    /// Raised on the next frame, once the camera's Start and settings have run.
    /// </summary>
    private IEnumerator RaiseChanged(int section)
    {
        yield return null;
        if (SeparatorsChanged != null)
        {
            SeparatorsChanged(section);
        }
    }
}
