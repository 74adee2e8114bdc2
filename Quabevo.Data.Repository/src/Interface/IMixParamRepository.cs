using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// Grouped key and value settings, stored together per module.
    /// </summary>
    public interface IMixParamRepository
    {
        /// <summary>
        /// Gets all keys of a module at once, which the caller must split.
        /// </summary>
        MixParam GetParam(MixParamModule module);

        /// <summary>
        /// GetParam(MixParamModule module, key) 相对于 GetParam(MixParamModule module) 的优势在, 前者获取单个值，
        /// 而后者要获取多个值需对返回结果进行分解，效率较低
        /// </summary>
        /// <param name="module"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        MixParam GetParam(MixParamModule module, string key);

        // 通过此接口转换相关参数时，将会连接业务情况作相应转化
        void SaveParam(MixParam info);

        /// <summary>
        /// SaveParam(MixParamModule module, string key, string value) 相对 SaveParam(MixParam info) 来说
        /// 前者传入的参数为一个值，后者需要先获得所有的值，然后修改部分值再保存，显而易见前者在大部分情况
        /// 下比较方便，而且 GetParam(MixParamModule module, key) 相对于 GetParam(MixParamModule module)
        /// 的优势也在这里体现
        /// </summary>
        /// <param name="module"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        void SaveParam(MixParamModule module, string key, string value);
    }
}
