/*
 * Static helpers for 2D sprites in the XY plane: turning toward and measuring to points, placing
 * points on circles, fading and scaling sprite hierarchies with DOTween, and building sprite
 * objects from textures or Resources prefabs. The fade helpers act on the given renderer and on
 * SpriteRenderers found beneath it. The tween helpers start their tweens and return at once.
 */
using System;
using System.IO;
using UnityEngine;
using DG.Tweening;

public static class SpriteHelper
{
	/// <summary>
	/// Call this once per frame, since each call slerps only part of the way with t = deltaTime ×
	/// speed. At 60 fps and speed 5, that closes about 8% of the remaining angle per frame; Slerp
	/// clamps t above 1. For art that faces up rather than right, pass 90 as
	/// angleDirectionAdjustment.
	/// </summary>
	public static void RotateToLocation(Transform spriteTransform, Vector3 toLocation, float speed = 5.0f, float angleDirectionAdjustment = 0)
	{
		Vector3 diff = toLocation - spriteTransform.position;
		float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - angleDirectionAdjustment;
		var targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		spriteTransform.rotation = Quaternion.Slerp(spriteTransform.rotation, targetRotation, Time.deltaTime * speed);
	}

    public static Tweener RotateToLocationTween(Transform spriteTransform, Vector3 toLocation, float duration = 1.0f, float angleDirectionAdjustment = 0, RotateMode rotateMode = RotateMode.Fast)
    {
        Vector3 diff = toLocation - spriteTransform.position;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg - angleDirectionAdjustment;
        var targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        // DORotate takes Euler angles, so the quaternion is converted back before the tween
        // starts.
        return spriteTransform.DORotate(targetRotation.eulerAngles, duration, rotateMode);
    }

	public static float DistanceToLocation(Transform spriteTransform, Vector3 toLocation)
	{
		return (toLocation - spriteTransform.position).magnitude;
	}

	public static float DistanceToLocation(Vector3 fromLocation, Vector3 toLocation)
	{
		return (toLocation - fromLocation).magnitude;
	}

	public static float AngleToLocation(Transform spriteTransform, Vector3 toLocation)
	{
		return SpriteHelper.AngleToLocation(spriteTransform.position, toLocation);
	}

	/// <summary>
	/// Returns radians measured from the target back toward the source, because the operands are
	/// from minus to. For example, from (0,0) to (1,0) gives π, not 0.
	/// </summary>
	public static float AngleToLocation(Vector3 fromLocation, Vector3 toLocation)
	{
		return Mathf.Atan2((fromLocation.y - toLocation.y), (fromLocation.x - toLocation.x));
	}

	/// <summary>
	/// The radius is the distance from the sprite to vector, and angle is in radians. The result is
	/// not offset by the sprite's position: a sprite at the origin, vector (3,4) and angle 0 give
	/// (5, 0, vector.z).
	/// </summary>
	public static Vector3 RotateAroundSprite(Transform spriteTransform, Vector3 vector, float angle)
	{
		float magnitude = (vector - spriteTransform.position).magnitude;
		float x = Mathf.Cos(angle) * magnitude;
		float y = Mathf.Sin(angle) * magnitude;
		float z = vector.z;
		return new Vector3(x, y, z);
	}


    /// <summary>
    /// The angle is in degrees, measured clockwise from +Y, because sine feeds x and cosine feeds
    /// y. An angle of 0 gives center + (0, radius), and 90 gives center + (radius, 0).
    /// </summary>
    public static Vector3 GetPositionOnCircle(Vector3 center, float radius, float angle)
    {
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }

    public static Vector3 GetRandomPositionOnCircle(Vector3 center, float radius, float minAngle, float maxAngle)
    {
        // Scaling down by 360 and back up yields an angle in degrees between minAngle and
        // maxAngle; for example, 0 and 180 pick points on the right half.
        float angle = UnityEngine.Random.Range(minAngle/360, maxAngle/360) * 360;
        Vector3 pos;
        pos.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        pos.y = center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        pos.z = center.z;
        return pos;
    }

    /// <summary>
    /// Color is a struct, so each colour is copied, changed and written back.
    /// GetComponentsInChildren includes the root itself and, without the inactive flag, only active
    /// children.
    /// </summary>
    public static void SetAlpha(this SpriteRenderer renderer, float alpha, bool includeChildren = true)
    {
        Color c = renderer.color;
        c.a = alpha;
        renderer.color = c;
        if (includeChildren)
        foreach (SpriteRenderer sr in renderer.gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            c = sr.color;
            c.a = alpha;
            sr.color = c;
        }
    }

    public static void AnimateFade(SpriteRenderer renderer, float duration, bool fadeIn)
    {
        if (fadeIn)
        {
            renderer.DOFade(1, duration);
            foreach (SpriteRenderer sr in renderer.gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.DOFade(1, duration);
            }
        }
        else
        {
            renderer.DOFade(0, duration);
            foreach (SpriteRenderer sr in renderer.gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.DOFade(0, duration);
            }
        }
    }

    public static void AnimateFadeAndScale(SpriteRenderer renderer, float duration, bool fadeIn, float fadeInToScale = 1.0f)
    {
        if (fadeIn)
        {
            // Alpha is zeroed first so the fade always starts from fully transparent.
            SpriteHelper.SetAlpha(renderer, 0);
            renderer.DOFade(1, duration);
            foreach (SpriteRenderer sr in renderer.gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.DOFade(1, duration);
            }

            renderer.gameObject.transform.DOScale(new Vector3(fadeInToScale, fadeInToScale, fadeInToScale), duration);
        }
        else
        {
            renderer.DOFade(0, duration);
            foreach (SpriteRenderer sr in renderer.gameObject.GetComponentsInChildren<SpriteRenderer>())
            {
                sr.DOFade(0, duration);
            }

            // Fading out also shrinks the object to zero scale over the same duration.
            renderer.gameObject.transform.DOScale(new Vector3(0, 0, 0), duration);
        }
    }

    public static void AnimateFadeInFromScale(SpriteRenderer renderer, float duration, float fromScale = 0.75f)
    {
        SpriteHelper.SetAlpha(renderer, 0);
        renderer.DOFade(1, duration);
        foreach (SpriteRenderer sr in renderer.gameObject.GetComponentsInChildren<SpriteRenderer>())
        {
            sr.DOFade(1, duration);
        }

        renderer.gameObject.transform.DOScale(new Vector3(0, 0, 0), duration);
        // The start scale is set directly so the tween to 1 begins from fromScale; for example,
        // 0.75 grows by a third.
        renderer.gameObject.transform.localScale = new Vector3(fromScale, fromScale, fromScale);
        renderer.gameObject.transform.DOScale(new Vector3(1, 1, 1), duration);
    }

    /// <summary>
    /// One texture pixel maps to one world unit, so a 128-pixel texture gives a sprite 128 units
    /// across, with its pivot at the centre.
    /// </summary>
    static float Texture_PixelsPerUnit = 1.0f;

    public static Sprite CreateSpriteFromTexture(Texture2D texture)
    {
        Sprite tempSprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), Texture_PixelsPerUnit);

        return tempSprite;
    }

    /// <summary>
    /// The object is created inactive at scale 1, so callers need SetActive(true) before it
    /// renders.
    /// </summary>
    public static GameObject CreateGameObjectFromTexture(string name, Texture2D texture)
    {
        return CreateGameObjectFromTexture(name, texture, false, 1.0f);
    }

    public static GameObject CreateGameObjectFromTexture(string name, Texture2D texture, bool active)
    {
        return CreateGameObjectFromTexture(name, texture, active, 1.0f);
    }

    public static GameObject CreateGameObjectFromTexture(string name, Texture2D texture, bool active, float scale)
    {
        Sprite tempSprite = CreateSpriteFromTexture(texture);

        var go = new GameObject();
        go.name = name;
        go.SetActive(active);

        go.AddComponent<SpriteRenderer>();

        SpriteRenderer tempSpriteRenderer = go.GetComponent<SpriteRenderer>();
        tempSpriteRenderer.sprite = tempSprite;
        go.transform.localScale = new Vector3(scale, scale, 1.0f);

        return go;
    }

    public static GameObject CreateGameObjectFromPrefabResource(string resourcePath, Vector3 worldPosition)
    {
        GameObject prefab = null;
        GameObject prefabInstance = null;

        // The path is relative to a Resources folder and has no file extension. An unknown path
        // returns null, and no instance is created.
        prefab = Resources.Load<GameObject>(resourcePath);
        if (prefab != null)
        {
            prefabInstance = (GameObject)GameObject.Instantiate(prefab, worldPosition, Quaternion.identity);
        }

        return prefabInstance;
    }

    public static GameObject CreateGameObjectFromPrefabResource(GameObject prefab, Vector3 worldPosition)
    {
        GameObject prefabInstance = null;

        if (prefab != null)
        {
            prefabInstance = (GameObject)GameObject.Instantiate(prefab, worldPosition, Quaternion.identity);
        }

        return prefabInstance;
    }

    public static Rect GetAccumulatedSize(GameObject gameObject)
    {
        if (gameObject == null)
            return new Rect();

        // The root and each direct child need a SpriteRenderer to read bounds from. Grandchildren
        // are skipped, because a foreach over a Transform yields only its immediate children.
        Bounds bounds = gameObject.GetComponent<SpriteRenderer>().bounds;
        foreach (Transform child in gameObject.transform)
        {
            bounds.Encapsulate(child.gameObject.GetComponent<SpriteRenderer>().bounds);
        }

        // Only the union's width and height are kept, and the Rect's origin is zero.
        return new Rect(0, 0, bounds.size.x, bounds.size.y);
    }
}
