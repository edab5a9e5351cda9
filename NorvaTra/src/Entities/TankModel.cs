using System;

namespace NorvaTra.Entities
{
    /// <summary>
    /// 储罐型号
    /// </summary>
    public class TankModel
    {
        /// <summary>
        /// Sizes are in millimetres and capacities in tonnes, per the field notes below;
        /// TankBoxStatistic casts effectCapacity to int, which drops the fraction.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 型号名称
        /// </summary>
        public string modelName { get; set; }
        /// <summary>
        /// 储罐类型ID
        /// </summary>
        public int typeID { get; set; }
        /// <summary>
        /// 储罐类型名称
        /// </summary>
        public string typeName { get; set; }
        /// <summary>
        /// 实测直径（单位:毫米）
        /// </summary>
        public Nullable<Single> measureDiameter { get; set; }
        /// <summary>
        /// 实测高度（单位:毫米）
        /// </summary>
        public Nullable<Single> measureHeight { get; set; }
        /// <summary>
        /// 溢流口高度（单位:毫米）
        /// </summary>
        public Nullable<Single> measureTopHeight { get; set; }
        /// <summary>
        /// 实测宽度（单位:毫米）
        /// </summary>
        public Nullable<Single> measureWidth { get; set; }
        /// <summary>
        /// 计算容量（单位:吨）
        /// </summary>
        public Nullable<Single> calcCapacity { get; set; }
        /// <summary>
        /// 有效容量（单位:吨）
        /// </summary>
        public Nullable<Single> effectCapacity { get; set; }
        /// <summary>
        /// 生产厂家名录ID
        /// </summary>
        public Nullable<int> vendorItemID { get; set; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        public string vendorItemName { get; set; }
        /// <summary>
        /// Id of the pressure rating entry; pressureLevel below holds the rating value itself.
        /// </summary>
        public Nullable<int> pressureLevelID { get; set; }
        /// <summary>
        /// 耐压等级
        /// </summary>
        public Nullable<Single> pressureLevel { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        public Nullable<DateTime> createDate { get; set; }
        public string modelMemo { get; set; }
        /// <summary>
        /// 客户自定义字段1
        /// </summary>
        public string customerField1 { get; set; }
        /// <summary>
        /// 客户自定义字段2
        /// </summary>
        public string customerField2 { get; set; }
        /// <summary>
        /// 客户自定义字段3
        /// </summary>
        public string customerField3 { get; set; }
        /// <summary>
        /// 客户自定义字段4
        /// </summary>
        public string customerField4 { get; set; }

        public string className { get; set; }

        public string classTree { get; set; }

        /// <summary>
        /// Flag that marks this model as a parent model.
        /// </summary>
        public bool isParentModel { get; set; }

        public Nullable<int> userClassID { get; set; }
    }
}
