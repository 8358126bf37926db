using System.Collections.Generic;

/// <summary>
/// A weighted pick from its own seeded generator, so the same seed and entries give the same picks.
/// </summary>
public class RandomTable<T>
{
    List<T> items = new List<T>();
    List<float> weights = new List<float>();
    float total;
    System.Random random;

    public RandomTable(int seed)
    {
        random = new System.Random(seed);
    }

    public void Clear(int seed)
    {
        items.Clear();
        weights.Clear();
        total = 0f;
        random = new System.Random(seed);
    }

    public void Add(T item, float weight)
    {
        items.Add(item);
        weights.Add(weight);
        total += weight;
    }

    public T Get()
    {
        if (items.Count == 0)
            return default(T);

        float roll = (float)random.NextDouble() * total;
        for (int i = 0; i < items.Count; i++)
        {
            roll -= weights[i];
            if (roll < 0f)
                return items[i];
        }
        return items[items.Count - 1];
    }
}
