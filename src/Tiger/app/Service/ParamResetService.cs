/*
 * Keeps a cloned backup of the current vertex's DSP parameter lists, keyed by set name. The static
 * constructor subscribes to the vertex's load, load-default and save events, and each of these
 * rebuilds the backup. After a default load, this class raises its own LoadTopoed event so the UI
 * can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tiger.bas.Common;
using Tiger.bas.DspParams;
using Tiger.bas.Manager;

namespace Tiger.app.Service
{
    /// <summary>
    /// 参数还原服务
    /// </summary>
    public class ParamResetService
    {
        /// <summary>
        /// 备份参数字典列表  集合名称-> OPTI参数列表
        /// </summary>
        public static Dictionary<string, List<BaseParam>> DspParamBackupDic { get; }



        /// <summary>
        /// This runs once, before the first member access. It subscribes to the object that
        /// DevManager.CurrentVertex returns at that moment.
        /// </summary>
        static ParamResetService()
        {
            //备份参数集合
            DspParamBackupDic = new Dictionary<string,List<BaseParam>>();
            //当前拓扑值加载了之后，备份参数列表
            DevManager.CurrentVertex.LoadTopoed += CurrentVertex_LoadTopoed;
            //当前拓扑值加载了默认值后，备份参数列表
            DevManager.CurrentVertex.LoadDefaultTopoed += CurrentVertex_LoadDefTopoed;
            //当前拓扑保存了之后，备份参数列表
            DevManager.CurrentVertex.SaveTopoed += CurrentVertex_SaveTopoed;
        }


        /// <summary>
        /// The body is empty. Calling this method only forces the static constructor to run, which
        /// installs the event subscriptions.
        /// </summary>
        public static void Init()
        {
        }

        private static void CurrentVertex_SaveTopoed(object sender, EventArgs e)
        {
            UpdateBackupParamDic();
        }


        private static void CurrentVertex_LoadTopoed(object sender, NetEventArgs e)
        {
            UpdateBackupParamDic();
        }

        /// <summary>
        /// 参数还原成功事件
        /// </summary>
        public static event EventHandler<NetEventArgs> LoadTopoed;

        /// <summary>
        /// The backup is rebuilt before LoadTopoed is raised, so handlers of that event already see
        /// the new backup.
        /// </summary>
        private static void CurrentVertex_LoadDefTopoed(object sender, NetEventArgs e)
        {
            //加载默认拓扑也需要备份参数
            UpdateBackupParamDic();
            //执行恢复默认参数后，调用事件刷新界面
            EventHelper.RaiseNetEvent(LoadTopoed, null, null);
        }

        public static void UpdateBackupParamDic()
        {
            // The whole backup is cleared and rebuilt, so its keys always match DspParamDic after
            // the call.
            DspParamBackupDic.Clear();
            foreach (var item in DevManager.CurrentVertex.DspParamDic)
            {
                // Each parameter is copied through Clone, so later edits to the live parameters do
                // not change the backup. A clone that is not a BaseParam becomes null.
                DspParamBackupDic.Add(item.Key, item.Value.Select(p => p.Clone() as BaseParam).ToList());
            }

        }
    }
}
