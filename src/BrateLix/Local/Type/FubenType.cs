using System;

namespace BrateLix.Local.Type
{
    /// <summary>
    /// Plain int constants, none zero, so an unsaved mode matches none.
    /// </summary>
    public class FubenType
    {
        /// <summary>
        /// 闯关模式,需要主角登场
        /// </summary>
        public const int MODEL_1 = 1;

        /// <summary>
        /// 快速战斗模式
        /// </summary>
        public const int MODEL_2 = 2;

        /// <summary>
        /// 无主角模式
        /// </summary>
        public const int MODEL_3 = 3;
    }
}
