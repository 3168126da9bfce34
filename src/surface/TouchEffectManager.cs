/*
 * Keeps the list of live touch effects for the whole app and recycles their objects. AddEffect
 * reuses any pooled TouchEffect not currently live, or grows the pool, then initializes it and
 * appends it. SurfaceManager.Draw calls Draw and then Frame each pass, and Frame removes effects
 * whose time is up. Removal loops walk the live list backward so removing by index skips no entry.
 * Removed effects stay in the pool for later reuse.
 */
using System;
using System.Linq;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.util;

namespace surface
{
	public class TouchEffectManager
	{
		internal static TouchEffectManager instance_ = null;
		public FastVector<TouchEffect> effects = new FastVector<TouchEffect>();
		/// <summary>
		/// Every effect ever created; it never shrinks, and an entry is free whenever the live list
		/// does not contain it.
		/// </summary>
		private FastVector<TouchEffect> effectsBuffer_ = new FastVector<TouchEffect>();

		private TouchEffectManager()
		{
		}

		public static TouchEffectManager GetInstance()
		{
			if (TouchEffectManager.instance_ != null) {
				return TouchEffectManager.instance_;
			}
			TouchEffectManager.instance_ = new TouchEffectManager();
			return TouchEffectManager.instance_;
		}

		public void Add(TouchEffect effect)
		{
			effects.Add(effect);
		}

		public void Frame()
		{
			// Backward so that removing index i leaves the unvisited lower indices in place.
			for (int i = effects.Size() - 1; i >= 0; i--) {
				bool remove = effects.ElementAt(i).Frame();
				if (remove) {
					effects.RemoveElementAt(i);
				}
			}
		}

		public void Draw(Graphics g)
		{
			for (int i = 0; i < effects.Size(); i++) {
				// Each effect's failure is caught on its own and only logged when printing is on,
				// so one bad effect does not stop the rest from drawing.
				try {
					effects.ElementAt(i).Draw(g);
				}
				catch (Exception e) {
					if (Config.PRINT) {
						Log.Info(e);
					}
				}
			}
		}

		public void Clear()
		{
			for (int i = effects.Size() - 1; i >= 0; i--) {
				RemoveEffect(i);
			}
			effects.RemoveAllElementsKeep();
		}

		public void RemoveEffect(TouchEffect effect)
		{
			effects.RemoveElement(effect);
		}

		public void RemoveEffect(int index)
		{
			effects.RemoveElementAt(index);
		}

		public void RemoveSurface(SurfaceBase surface)
		{
			for (int i = effects.Size() - 1; i >= 0; i--) {
				if (effects.ElementAt(i).surface_ == surface) {
					RemoveEffect(i);
				}
			}
		}

		public void RemoveId(int id)
		{
			for (int i = effects.Size() - 1; i >= 0; i--) {
				if (effects.ElementAt(i).id_ == id) {
					RemoveEffect(i);
				}
			}
		}

		public void RemoveComponentId(SurfaceBase surface, int componentId)
		{
			for (int i = effects.Size() - 1; i >= 0; i--) {
				TouchEffect effect = effects.ElementAt(i);
				// Compares the component id taken from the stored key, so every effect from any
				// key with that id on the surface is removed.
				if (effect.surface_ == surface && TouchComponent.GetId(effect.key_) == componentId) {
					RemoveEffect(i);
				}
			}
		}

		public void RemoveComponentKey(SurfaceBase surface, long componentKey)
		{
			for (int i = effects.Size() - 1; i >= 0; i--) {
				TouchEffect effect = effects.ElementAt(i);
				if (effect.surface_ == surface && effect.key_ == componentKey) {
					RemoveEffect(i);
				}
			}
		}

		public TouchEffect AddEffect(SurfaceBase surface, int id, float x, float y, TouchComponent component)
		{
			return AddEffect(surface, id, x, y, component, null);
		}

		public TouchEffect AddEffect(SurfaceBase surface, int id, float x, float y, TouchComponent component, object arg)
		{
			TouchEffect effect = null;
			// A linear scan with a Contains check per entry; the first pooled object that is not
			// live is taken.
			for (int i = 0; i < effectsBuffer_.Size(); i++) {
				TouchEffect buffer = effectsBuffer_.ElementAt(i);
				if (effects.Contains(buffer)) {
					continue;
				}
				effect = buffer;
				break;
			}
			if (effect == null) {
				effectsBuffer_.Add(effect = new TouchEffect());
			}
			// Init overwrites every field, so a recycled effect keeps nothing from its previous
			// use.
			effect.Init(surface, id, x, y, component, arg);
			Add(effect);
			return effect;
		}
	}
}
