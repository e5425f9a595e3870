using UnityEngine;

namespace Ixberex
{
/// <summary>
/// 所有event分发的节点
/// </summary>
public class CommandNode
{
	public delegate void CommandNodeEvent(CommandNode commond);

	/// <summary>
	/// Only one completion listener is held. Setting a new one replaces the old one.
	/// </summary>
	private CommandNode.CommandNodeEvent m_OnCommandComplate;
	private CommandNode m_NextCommand;

	/// <summary>
	/// Only stored here; this class never starts the next node itself.
	/// </summary>
	public CommandNode nextCommand
	{
		set
		{
			m_NextCommand = value;
		}
		get
		{
			return m_NextCommand;
		}
	}

	public void SetCommandNodeEventListener(CommandNodeEvent c)
	{
		m_OnCommandComplate = c;
	}

	/// <summary>
	/// 执行该command节点,执行结束后要调用FinishCommand()
	/// </summary>
	virtual public void Start()
	{
		return;
	}

	virtual protected void FinishCommand()
	{
		// With no listener set, finishing a command has no effect.
		if (m_OnCommandComplate != null)
			m_OnCommandComplate(this);
	}
}

public class LayerDefine
{
	/// <summary>
	/// 5 is Unity's built-in UI layer.
	/// </summary>
	public const int LAYER_UI = 5; // Do not change the value
	public const int LAYER_FLOOR = 8; // Do not change the value
	public const int LAYER_AVATAR_SHOW = 9;//展示角色的层
	public const int LAYER_HIDE_UI = 10; // Do not change the value
	public const int LAYER_NPC = 11; // 角色暂时与NPC在同一层，以便更改角色的时候无需与碰撞负责
	public const int LAYER_PLAYER = 12;
	public const int LAYER_AR = 20; // AR相机的层
}
}
