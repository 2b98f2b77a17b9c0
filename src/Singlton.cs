/*
 * Lazily creates one instance per type argument, with a double-checked lock so that racing threads
 * build it only once. Non-public constructors are allowed, so a type can hide its parameterless
 * constructor. SetInstance overwrites the instance without locking.
 */
using System;

public class Singlton<T> where T : class
{
	/// <summary>
	/// 私有静态 并赋值为空
	/// </summary>
	private static T _Instance;
	private static readonly object SyncObject = new object();
	/// <summary>
	/// 单例对象实体
	/// </summary>
	public static T Instance
	{
		get
		{
			if (_Instance == null)
			{
				lock (SyncObject)
				{
					if (_Instance == null)
					{
                        _Instance = (T)Activator.CreateInstance(typeof(T),true);
                    }
				}
			}
			return _Instance;
		}
	}

    /// <summary>
    /// 手动设置单例的值
    /// </summary>
    /// <param name="value"></param>
	public static void SetInstance(T value)
    {
        _Instance = value;
    }
}
