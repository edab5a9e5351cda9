using System;

namespace NorvaTra.Entities
{
    /// <summary>
    /// Several coded fields here (UsageType, Purpose, BoxType, TailPlateType) are strings that hold
    /// digit codes; the matching *Name fields carry the display text.
    /// </summary>
    public class TruckInstance
    {
        #region 车辆基本信息
        /// <summary>
        /// Record key; Driver and Escort refer to user ids, and DriverInfo and EscortInfo are their
        /// loaded forms.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 车牌号,Required
        /// </summary>
        public string CarNumber { get; set; }

        /// <summary>
        /// Department group id; userClassName, userClassTree and userClassInfo describe the same
        /// group.
        /// </summary>
        public Nullable<int> ClassID { get; set; }

        /// <summary>
        /// 所属部门
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// 使用类型；1=加油车；2=加气车；3=通车；4=工程车；5=救援车；6=其它车
        /// </summary>
        public string UsageType { get; set; }

        /// <summary>
        /// 用途； 1=生产；2=生活；3=备用；4=其它用途
        /// </summary>
        public string Purpose { get; set; }

        /// <summary>
        /// 使用状态；0=不可用；1=可用；2=受限用
        /// </summary>
        public Nullable<int> UsableState { get; set; }

        /// <summary>
        /// 箱体类型；1=罐；2=箱；3=载货；4=其它; not required;
        /// </summary>
        public string BoxType { get; set; }

        /// <summary>
        /// 车长(mm)； 非负数; allow null; 
        /// </summary>
        public Nullable<float> CarLength { get; set; }

        /// <summary>
        /// 核载量(L)
        /// </summary>
        public Nullable<float> Capacity { get; set; }

        /// <summary>
        /// 液厢容积(L)
        /// </summary>
        public Nullable<float> Volume { get; set; }

        /// <summary>
        /// 日计划里程(m)
        /// </summary>
        public Nullable<float> MileagePerDay { get; set; }

        /// <summary>
        /// 日计划工时(min)
        /// </summary>
        public Nullable<float> TimePerDay { get; set; }

        /// <summary>
        /// 驾驶员(user id)
        /// </summary>
        public Nullable<int> Driver { get; set; }

        /// <summary>
        /// 押运员(user id)
        /// </summary>
        public Nullable<int> Escort { get; set; }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string MobileNo { get; set; }

        /// <summary>
        /// 燃油消耗(L)
        /// </summary>
        public Nullable<float> OilConsumption { get; set; }

        /// <summary>
        /// 品牌型号
        /// </summary>
        public string CarBrand { get; set; }

        /// <summary>
        /// 购入价值(元)
        /// </summary>
        public Nullable<float> PurchaseValue { get; set; }

        /// <summary>
        /// 架号
        /// </summary>
        public string FrameNumber { get; set; }

        /// <summary>
        /// 指导寿命(月)
        /// </summary>
        public Nullable<float> GuidelineLife { get; set; }

        /// <summary>
        /// 准运证使用截止日
        /// </summary>
        public Nullable<DateTime> PermitTerm { get; set; }

        /// <summary>
        /// 保险截止日
        /// </summary>
        public Nullable<DateTime> InsuranceTerm { get; set; }

        /// <summary>
        /// 下次保养日
        /// </summary>
        public Nullable<DateTime> NextServiceDate { get; set; }

        /// <summary>
        /// 购入日期
        /// </summary>
        public Nullable<DateTime> BuyDate { get; set; }

        /// <summary>
        /// 槽体宽度(mm)
        /// </summary>
        public Nullable<float> BoxWidth { get; set; }

        /// <summary>
        /// 槽体长度(mm)
        /// </summary>
        public Nullable<float> BoxLength { get; set; }

        /// <summary>
        /// 槽体高度(mm)
        /// </summary>
        public Nullable<float> BoxHeight { get; set; }

        /// <summary>
        /// 发动机号
        /// </summary>
        public string EngineNo { get; set; }

        /// <summary>
        /// 行驶证生效日
        /// </summary>
        public Nullable<DateTime> DrivingPermitTerm { get; set; }

        /// <summary>
        /// 二级维护日期
        /// </summary>
        public Nullable<DateTime> SecondPermitTerm { get; set; }

        /// <summary>
        /// 商检截止日
        /// </summary>
        public Nullable<DateTime> CommercialInsuranceTerm { get; set; }

        /// <summary>
        /// 准运证审验周期(月)
        /// </summary>
        public Nullable<float> PermitReviewCycle { get; set; }

        /// <summary>
        /// 保养周期(月)
        /// </summary>
        public Nullable<float> ServiceCycle { get; set; }

        /// <summary>
        /// 尾板类型:1=尾板;2=后箱板;3=箱平尾板;4=其它
        /// </summary>
        public string TailPlateType { get; set; }

        /// <summary>
        /// 品牌型号
        /// </summary>
        public string TailPlateBrand { get; set; }

        /// <summary>
        /// 生产厂家
        /// </summary>
        public string TailPlateVendor { get; set; }

        /// <summary>
        /// 尾板指导寿命(月)
        /// </summary>
        public Nullable<float> TailPlateLife { get; set; }

        /// <summary>
        /// 尾板购入价值
        /// </summary>
        public Nullable<float> TailPlateValue { get; set; }

        /// <summary>
        /// 储罐ID
        /// </summary>
        public Nullable<int> TankID { get; set; }

        /// <summary>
        /// 油品类型
        /// </summary>
        public Nullable<int> OilType { get; set; }

        #endregion

        /// <summary>
        /// 储罐名称
        /// </summary>
        public string TankName { get; set; }

        /// <summary>
        /// 司机信息
        /// </summary>
        public UserInfo DriverInfo { get; set; }

        /// <summary>
        /// 押运员信息
        /// </summary>
        public UserInfo EscortInfo { get; set; }

        /// <summary>
        /// 关联的储罐型号名
        /// </summary>
        public string modelName { get; set; }

        /// <summary>
        /// 所属部门名称
        /// </summary>
        public string userClassName { get; set; }

        /// <summary>
        /// 所属部门树ID数据
        /// </summary>
        public string userClassTree { get; set; }

        /// <summary>
        /// 车辆所属部门信息
        /// </summary>
        public UserClass userClassInfo { get; set; }

        /// <summary>
        /// 关联储罐信息
        /// </summary>
        public TankInstance tankInfo { get; set; }


        /// <summary>
        /// 箱体类型名字
        /// </summary>
        public string boxTypeName { get; set; }

        /// <summary>
        /// 用途类型名字
        /// </summary>
        public string usageTypeName { get; set; }

        /// <summary>
        /// 适用类型名字
        /// </summary>
        public string purposeName { get; set; }

        /// <summary>
        /// 油品类型名字
        /// </summary>
        public string oilTypeName { get; set; }

        /// <summary>
        /// Comes with no unit note, unlike MileagePerDay, which is in metres.
        /// </summary>
        public Nullable<float> LastMileas { get; set; }

        /// <summary>
        /// 年检时间
        /// </summary>
        public Nullable<DateTime> AnnualChkDate { get; set; }
        /// <summary>
        /// JkzxTypeID and JkzxYYID are kept as strings, and JkzxTypeName holds the display text for
        /// the type.
        /// </summary>
        public string JkzxTypeID { get; set; }
        public string JkzxTypeName { get; set; }
        public string JkzxYYID { get; set; }
    }
}
