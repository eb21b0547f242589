/*
 * Wraps one instantiated effect object and makes sure it carries a ManagedParticleRes, adding the
 * component when the prefab lacks one, so GetParticleRes returns a component after Instantiate.
 */
using UnityEngine;

public class EffectPool : ResourcePool
{
    private ManagedParticleRes m_ParticleRes;

    public                              EffectPool()
    {

    }

    public override void                Instantiate(GameObject objPrefabs)
    {
        m_objResource = MonoBehaviour.Instantiate(objPrefabs) as GameObject;
        m_ParticleRes = m_objResource.GetComponent<ManagedParticleRes>();

        if (m_ParticleRes == null)
        {
            m_ParticleRes = m_objResource.AddComponent<ManagedParticleRes>();
        }
    }

    public				                ManagedParticleRes	GetParticleRes()
	{
		return m_ParticleRes;
	}
}
