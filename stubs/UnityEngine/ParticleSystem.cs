// Stand-in for UnityEngine.ParticleSystem (the engine cannot be had here): particles fall from a spread emitter; ones entering a trigger collider go to OnParticleTrigger.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>
/// Moves particles only in the frames EngineLoop simulates. Play just clears the pause flag, unlike
/// Unity's Play, which also starts emission, so particles appear here only through Emit.
/// </summary>
public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

public enum ParticleSystemTriggerEventType { Inside, Outside, Enter, Exit }

public sealed class ParticleSystem : Component
{
    /// <summary>Emission spread in units (centred on the system) and fall speed in units/s, set by the host; lifetime in s.</summary>
    public float width, fallSpeed = 1, lifetime = 5;

    uint seed;
    bool paused;
    List<Component> colliders = new List<Component>();
    [NonSerialized] System.Random rng;
    [NonSerialized] List<Particle> particles = new List<Particle>();
    [NonSerialized] List<Particle> entered = new List<Particle>();

    public struct Particle
    {
        internal float age;

        public Vector3 position { get; set; }
    }

    public struct TriggerModule
    {
        readonly ParticleSystem system;

        internal TriggerModule(ParticleSystem system) { this.system = system; }

        public void SetCollider(int index, Component collider)
        {
            while (system.colliders.Count <= index) { system.colliders.Add(null); }
            system.colliders[index] = collider;
        }
    }

    public uint randomSeed
    {
        get { return seed; }
        set { seed = value; rng = null; }
    }

    public TriggerModule trigger => new TriggerModule(this);

    public void Emit(int count)
    {
        if (rng == null) { rng = new System.Random((int)seed); }
        for (int i = 0; i < count; i++)
        {
            float x = (float)(rng.NextDouble() - 0.5) * width;
            particles.Add(new Particle { position = transform.position + new Vector3(x, 0, 0) });
        }
    }

    public void Play() { paused = false; }

    public void Pause() { paused = true; }

    public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
    {
        foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
        {
            ps.paused = false;
            if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) { ps.particles.Clear(); }
        }
    }

    /// <summary>The particles that entered a trigger collider in the last simulated frame (Enter only).</summary>
    public int GetTriggerParticles(ParticleSystemTriggerEventType type, List<Particle> particles)
    {
        // Inside, Outside and Exit always give an empty list here, whereas Unity fills them.
        particles.Clear();
        if (type == ParticleSystemTriggerEventType.Enter) { particles.AddRange(entered); }
        return particles.Count;
    }

    internal void Simulate(float dt)
    {
        entered.Clear();
        if (paused || destroyed) { return; }
        List<Particle> kept = new List<Particle>(particles.Count);
        foreach (Particle p in particles)
        {
            Particle q = p;
            q.position += new Vector3(0, -fallSpeed * dt, 0);
            q.age += dt;
            if (InTrigger(q.position)) { entered.Add(q); }
            else if (q.age <= lifetime) { kept.Add(q); }
        }
        particles = kept;
        if (entered.Count == 0) { return; }
        foreach (Component c in gameObject.comps.ToArray())
        {
            EngineLoop.Send(c, "OnParticleTrigger");
        }
    }

    bool InTrigger(Vector3 p)
    {
        foreach (Component c in colliders)
        {
            Collider2D col = c as Collider2D;
            if (col && col.enabled && col.gameObject.activeInHierarchy)
            {
                Bounds b = col.bounds;
                if (Math.Abs(p.x - b.center.x) <= Math.Abs(b.extents.x) && Math.Abs(p.y - b.center.y) <= Math.Abs(b.extents.y)) { return true; }
            }
        }
        return false;
    }
}
