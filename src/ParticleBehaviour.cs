/*
 * Returns a pooled effect to its pool once it stops playing. It watches either a tk2d sprite
 * animator or a particle system on _mainParticle, as _isAnimation chooses.
 */
using UnityEngine;

public class ParticleBehaviour : MonoBehaviour
{
    public GameObjectPool Pool;

    [SerializeField]
    private GameObject _mainParticle;
    [SerializeField]
    private bool _isAnimation;
    [SerializeField]
    private tk2dSpriteAnimator _animation;
	private ParticleSystem _particle;

	public ParticleBehaviour()
	{
	}

    /// <summary>
    /// Only the component that matches _isAnimation is fetched; the other stays unset and is never
    /// checked.
    /// </summary>
    void Awake()
    {
        if (_isAnimation)
        {
            _animation = _mainParticle.GetComponent<tk2dSpriteAnimator>();
        }
        else
        {
            _particle = _mainParticle.particleSystem;
        }
    }

    void Update()
    {
        if (_isAnimation)
        {
            CheckAnimation();
        }
        else
        {
            CheckParticle();
        }
    }

    private void CheckParticle()
    {
        if (!_particle.isPlaying)
        {
            Destroy();
        }
    }

    private void CheckAnimation()
    {
        if (!_animation.Playing)
        {
            Destroy();
        }
    }

    public void Destroy()
    {
        // Pool must be assigned before the effect stops; ParticleFactory sets it when it hands the
        // object out.
        Pool.DestroyObject(gameObject);
    }
}
