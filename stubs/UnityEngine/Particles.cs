// Stand-in for UnityEngine.ParticleSystem (with Particle) and the legacy ParticleEmitter. Nothing is
// drawn: each keeps the particles it emitted with their lifetimes, so particleCount counts those
// still alive in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public float lifetime;
			public float startLifetime;
			public float size;
			public float rotation;
			public Color32 color;
		}

		public float startSize = 1f;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startDelay;
		public float emissionRate = 10f;
		public float playbackSpeed = 1f;
		public Color startColor = Color.white;

		// Each emitted particle with the game time it dies at.
		readonly List<KeyValuePair<Particle, double>> alive = new List<KeyValuePair<Particle, double>>();

		void Add(Particle p)
		{
			double speed = playbackSpeed > 0f ? playbackSpeed : 1f;
			alive.Add(new KeyValuePair<Particle, double>(p, Engine.gameTime + p.lifetime / speed));
		}

		// Emits count particles at the system's position with its start settings.
		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Particle p = new Particle();
				p.position = transform.position;
				p.lifetime = startLifetime;
				p.startLifetime = startLifetime;
				p.size = startSize;
				p.color = startColor;
				Add(p);
			}
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			Particle p = new Particle();
			p.position = position;
			p.size = size;
			p.lifetime = lifetime;
			p.startLifetime = lifetime;
			p.color = color;
			Add(p);
		}

		public void Emit(Particle particle)
		{
			Add(particle);
		}

		public int particleCount
		{
			get
			{
				alive.RemoveAll(p => p.Value <= Engine.gameTime);
				return alive.Count;
			}
		}
	}

	// The legacy emitter: while emit is on it sends out particles at its emission rate.
	public class ParticleEmitter : Component
	{
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;

		bool emitting;
		double emittingSince;
		// Game times each particle dies at.
		readonly List<double> alive = new List<double>();

		public bool emit
		{
			get { return emitting; }
			set
			{
				if (value == emitting) return;
				if (emitting) AddContinuous();
				emitting = value;
				emittingSince = Engine.gameTime;
			}
		}

		// Adds the particles sent out since emit was turned on (or last counted).
		void AddContinuous()
		{
			double now = Engine.gameTime;
			int n = (int)((now - emittingSince) * (minEmission + maxEmission) * 0.5);
			double energy = (minEnergy + maxEnergy) * 0.5;
			for (int i = 0; i < n; i++) alive.Add(emittingSince + (now - emittingSince) * i / Math.Max(n, 1) + energy);
			emittingSince += n / Math.Max((minEmission + maxEmission) * 0.5, 1e-6);
		}

		public void Emit(int count)
		{
			double energy = (minEnergy + maxEnergy) * 0.5;
			for (int i = 0; i < count; i++) alive.Add(Engine.gameTime + energy);
		}

		public int particleCount
		{
			get
			{
				if (emitting) AddContinuous();
				alive.RemoveAll(t => t <= Engine.gameTime);
				return alive.Count;
			}
		}
	}
}
