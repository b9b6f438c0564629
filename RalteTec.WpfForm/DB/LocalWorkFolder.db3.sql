-- Schema of DB\LocalWorkFolder.db3 (work folders, local files, tags, recent files, settings,
-- country codes). Build the shipped file with: sqlite3 LocalWorkFolder.db3 < LocalWorkFolder.db3.sql
create table LocalWorkFolder(
    ID integer primary key autoincrement,
    Name text,
    FileCount integer default 0,
    FolderPath text,
    CreateTime datetime default current_timestamp,
    IsDefault integer default 0,
    IsValid integer default 1,
    IsRecvcle integer default 0
);

-- IsRecycle: 1 live, 0 deleted, 2 its work folder is invalid
create table LocalFile(
    ID integer primary key autoincrement,
    FileName text,
    FileMD5 text,
    FileType text,
    IdentityCode text,
    FileCreateDatetime datetime,
    FileModifyDatetime datetime,
    Smiles text default '',
    ThumbNail text default '',
    PathId integer,
    FileSize text,
    BackupDatetime datetime,
    BackupState integer default 0,
    IsRecycle integer default 1
);

-- a new tag is created for the file that uses it, so it starts with one reference
create table AllMarks(
    ID integer primary key autoincrement,
    Marks text,
    RefNumber integer default 1
);

create table LocalFileMarks(
    ID integer primary key autoincrement,
    FileId integer,
    MarkID integer,
    IsRecycle integer default 1
);

-- one row per file; Marks joins its tags with commas (null when it has none)
create view v_LocalMarks as
select lf.ID, lf.FileName, lf.FileModifyDatetime, lf.FileMD5, lf.IdentityCode, lf.FileCreateDatetime,
       lf.Smiles, lf.ThumbNail, lf.PathId, lf.FileType, lf.FileSize, lf.BackupDatetime, lf.BackupState,
       lf.IsRecycle, group_concat(am.Marks) as Marks, max(am.RefNumber) as RefNumber
from LocalFile lf
left join LocalFileMarks lfm on lfm.FileId = lf.ID and lfm.IsRecycle = 1
left join AllMarks am on am.ID = lfm.MarkID
group by lf.ID;

create table RecentOpenFiles(
    ID integer primary key autoincrement,
    FileName text,
    FilePath text,
    OpenDatetime datetime default current_timestamp,
    Thumbnail text
);

create table OtherConfig(
    ConfigName text primary key,
    ConfigData text
);

create table GlobalRoaming(
    Id integer primary key autoincrement,
    Country text,
    CountryEng text(120) default '',
    Value text,
    ShortCode text(2) default ''
);

insert into GlobalRoaming(Country, CountryEng, Value, ShortCode) values
('中国', 'China', '86', 'CN'),
('中国香港', 'Hong Kong, China', '852', 'HK'),
('中国澳门', 'Macao, China', '853', 'MO'),
('中国台湾', 'Taiwan, China', '886', 'TW'),
('美国', 'United States', '1', 'US'),
('加拿大', 'Canada', '1', 'CA'),
('英国', 'United Kingdom', '44', 'GB'),
('法国', 'France', '33', 'FR'),
('德国', 'Germany', '49', 'DE'),
('意大利', 'Italy', '39', 'IT'),
('西班牙', 'Spain', '34', 'ES'),
('荷兰', 'Netherlands', '31', 'NL'),
('瑞士', 'Switzerland', '41', 'CH'),
('瑞典', 'Sweden', '46', 'SE'),
('俄罗斯', 'Russia', '7', 'RU'),
('日本', 'Japan', '81', 'JP'),
('韩国', 'South Korea', '82', 'KR'),
('新加坡', 'Singapore', '65', 'SG'),
('马来西亚', 'Malaysia', '60', 'MY'),
('印度', 'India', '91', 'IN'),
('澳大利亚', 'Australia', '61', 'AU'),
('新西兰', 'New Zealand', '64', 'NZ'),
('巴西', 'Brazil', '55', 'BR'),
('南非', 'South Africa', '27', 'ZA');
