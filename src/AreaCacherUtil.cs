using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Model;
using UnityEngine;

/// <summary>
/// Keeps one instance of each area and each transition, made from its prefab the first time it is asked for.
/// A hidden area or transition is shown and handed out again instead of being loaded anew; a destroyed one is made again.
/// </summary>
public static class AreaCacherUtil
{
    private static readonly Dictionary<Area, BaseAreaViewNew> _areas = new Dictionary<Area, BaseAreaViewNew>();
    private static readonly Dictionary<AreaTransition, BaseTransitionView> _transitions = new Dictionary<AreaTransition, BaseTransitionView>();

    public static BaseAreaViewNew GetOrCreateArea(Area area)
    {
        return GetOrCreate(_areas, area, GamePrefabPathes.Areas.GetFor(area));
    }

    public static BaseTransitionView GetOrCreateTransition(AreaTransition transition)
    {
        return GetOrCreate(_transitions, transition, GamePrefabPathes.MainMenuAreas.GetConnector((int)transition));
    }

    private static T GetOrCreate<TKey, T>(Dictionary<TKey, T> cache, TKey key, string prefabPath) where T : Component
    {
        T cached;
        if (cache.TryGetValue(key, out cached) && cached != null)
        {
            cached.gameObject.SetActive(true);
            return cached;
        }

        T created = Object.Instantiate(Resources.Load<T>(prefabPath));
        cache[key] = created;
        return created;
    }
}
